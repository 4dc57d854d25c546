/*
 * Builds the scoping-question grids of the scoping form from the configured question list, and
 * fills them again from saved answers. The main grid gets one row per configured Text, Combo or
 * Date question, and each row's Tag holds its Question so later lookups can go by ElementID. The
 * sub grid is built from the taxonomy presentation link whose role matches the configured scoping
 * link name, with one row per element found in that link's arc tree. When loading from saved data,
 * grid building must come first; saved values are then applied, taxonomy selection is computed and
 * validations run in that order, since disabling cells early interferes with taxonomy selection.
 */
namespace braroMex.IXVIVEL.Utility
{
    #region Namespaces Used...
    using System;
    using System.Linq;
    using System.Xml.XPath;
    using System.Net.Mail;
    using OfficeOpenXml = Microsoft.Office.Interop.Excel;
    using System.Web;
    using System.Xml.Schema;
    using System.Configuration;
    using System.Resources;
    using braroMex.IXVIVEL.Classes;
    using braroMex.IXVIVEL.UI.Forms;
    using System.Net.NetworkInformation;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using ICSharpCode.SharpZipLib.Zip;
    using TaxonomyLoader;
    using braroMex.braroMexCore.Classes;
    #endregion

    public partial class ActionScopingQuestion
    {
        #region Methods and Properties Declarations...

        #region Methods...

        /// <summary>
        /// This method is used to load primary scoping question panel format.
        /// This will return back to UI.
        /// </summary>
        internal void LoadMainPanelScopingQuestion(DataGridView dgMainPanel, DataGridView dgSubPanel, bool isFromSaveData)
        {
            // Captures the taxonomy-version question during the row loop so
            // ComputeAndSetSelectedTaxonomy can receive it after the grid is filled; it stays null
            // if no configured question has that ElementID.
            Question taxonomyVersionQuestion = null;
            if (DataStructure.CustomConfigureAppObject != null)
            {
                DateTime scopingDateValue;
                if (dgMainPanel.RowCount > 0)
                {
                    // Existing rows are removed so that calling this again rebuilds the grid from
                    // configuration instead of appending a second copy of every question.
                    dgMainPanel.Rows.Clear();
                }

                foreach (Question question in DataStructure.CustomConfigureAppObject.Scoping.Question)
                {
                    if (question != null)
                    {
                        #region Remember the taxonomy version question
                        // An exact, case-sensitive match, unlike
                        // CreateAndLoadMainDatagridFromSave, which compares in lower case.
                        if (question.ElementID.Equals("sg-dei_TaxonomyVersion"))
                        {
                            taxonomyVersionQuestion = question;
                        }
                        #endregion

                        // Both sides are upper-cased, so "text", "Text" and "TEXT" all select this
                        // branch; a question whose type is null throws here.
                        if (question.type.ToUpper().Equals("Text".ToUpper()))
                        {
                            dgMainPanel.Rows.Add();

                            // Each new row is always the last one, so Rows.Count - 1 addresses the
                            // row just added.
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Height = 26;

                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["FilingInformation"].Value = question.Label;
                            // The Values cell Tag carries the ElementID, which is how cells are
                            // later matched back to their question.
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Tag = question.ElementID;

                            if (!string.IsNullOrEmpty(question.DefaultValue))
                            {
                                dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Value = question.DefaultValue;
                            }
                        }
                        else if (question.type.ToUpper().Equals("Combo".ToUpper()))
                        {
                            dgMainPanel.Rows.Add();

                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Height = 26;


                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["FilingInformation"].Value = question.Label;
                            // Replaces the default cell with the one built by GetComboDatasource;
                            // the Tag is assigned after the replacement so it lands on the new
                            // cell instead of the discarded one.
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"] = this.GetComboDatasource(question);
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Tag = question.ElementID;
                        }
                        else if (question.type.ToUpper().Equals("Date".ToUpper()))
                        {
                            dgMainPanel.Rows.Add();

                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Height = 26;


                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Value = string.Empty;
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["FilingInformation"].Value = question.Label;
                            // Date cells are read-only, so their value cannot be typed into the
                            // grid directly.
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].ReadOnly = true;

                            if (!string.IsNullOrEmpty(question.DefaultValue) && DateTime.TryParse(question.DefaultValue, out scopingDateValue))
                            {
                                dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Value = string.Empty;
                                dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Value = scopingDateValue;
                            }

                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Tag = question.ElementID;
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Value = question.DefaultValue;

                        }

                        // The row Tag keeps the whole Question object;
                        // SetMainDatagridScopingQuestionValues relies on this to recognise the
                        // taxonomy-version row.
                        dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Tag = question;
                    }
                }
            }

            if (isFromSaveData)
            {
                // The saved answers are kept on the instance so LoadSubMainPanelScopingQuestion
                // can apply the same object to the sub grid later.
                this.actionScopingQuestionObject = GetScopingQuestionFromSheet();
                SetMainDatagridScopingQuestionValues(dgMainPanel, this.actionScopingQuestionObject);
                // Runs after the saved values are in place, so the taxonomy is computed from the
                // restored answers.
                ComputeAndSetSelectedTaxonomy(dgMainPanel, string.Empty, taxonomyVersionQuestion, false);

                // The taxonomy loader UI is shown and the taxonomy is loaded only when the
                // restored main panel passes validation; otherwise the grid stays filled but
                // nothing further loads.
                if (MainPanelValidation(dgMainPanel))
                {
                    FrmScopingQuestion.GetInstance().TaxonomyImageLoaderUI();
                    this.LoadTaxonomyProcess(dgMainPanel, dgSubPanel, true);
                }


            }
        }

        /// <summary>
        /// This method is used to load primary scoping question panel format.
        /// This will return back to UI.
        /// </summary>
        internal void CreateAndLoadMainDatagridFromSave(DataGridView dgMainPanel, bool isFromSaveData)
        {
            // Builds the same rows as LoadMainPanelScopingQuestion but leaves the default row
            // height and does not compute a taxonomy; saved values come from
            // LoadDatagridFromSavedQuestionObjects instead.
            if (DataStructure.CustomConfigureAppObject != null)
            {
                DateTime scopingDateValue;
                if (dgMainPanel.RowCount > 0)
                {
                    dgMainPanel.Rows.Clear();
                }

                foreach (Question question in DataStructure.CustomConfigureAppObject.Scoping.Question)
                {
                    if (question != null)
                    {
                        if (question.type.ToUpper().Equals("Text".ToUpper()))
                        {
                            dgMainPanel.Rows.Add();

                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["FilingInformation"].Value = question.Label;
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Tag = question.ElementID;

                            if (!string.IsNullOrEmpty(question.DefaultValue))
                            {
                                dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Value = question.DefaultValue;
                            }
                        }
                        else if (question.type.ToUpper().Equals("Combo".ToUpper()))
                        {
                            dgMainPanel.Rows.Add();

                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["FilingInformation"].Value = question.Label;
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"] = this.GetComboDatasource(question);
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Tag = question.ElementID;
                        }
                        else if (question.type.ToUpper().Equals("Date".ToUpper()))
                        {
                            dgMainPanel.Rows.Add();

                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Value = string.Empty;
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["FilingInformation"].Value = question.Label;
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].ReadOnly = true;

                            if (!string.IsNullOrEmpty(question.DefaultValue) && DateTime.TryParse(question.DefaultValue, out scopingDateValue))
                            {
                                dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Value = string.Empty;
                                dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Value = scopingDateValue;
                            }

                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Tag = question.ElementID;
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Value = question.DefaultValue;

                        }

                        dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Tag = question;


                        // Compared in lower case, so any casing of the taxonomy-version ElementID
                        // matches; that row shows the question's TextValue in place of the value
                        // set by its type branch.
                        if (question.ElementID.ToLower().Equals("sg-dei_TaxonomyVersion".ToLower()))
                        {
                            dgMainPanel.Rows[dgMainPanel.Rows.Count - 1].Cells["Values"].Value = question.TextValue;
                        }
                    }
                }
            }

            if (isFromSaveData)
            {
                // Runs only after every row exists, since the saved values are matched to rows
                // that must already be in the grid.
                this.LoadDatagridFromSavedQuestionObjects(dgMainPanel);
            }
        }

        /// <summary>
        /// This method is used set Main Datagrid autopopulated values scoping question,
        /// from excel method return back  actionScopingQuestionObject  object with saved data.
        /// </summary>
        /// <param name="dg"> Reference of dataGridView </param>
        /// <param name="actionScopingQuestionObject">actionScopingQuestion Object</param>
        public void SetMainDatagridScopingQuestionValues(DataGridView dg, ActionScopingQuestion actionScopingQuestionObject)
        {
            // Only questions with a non-null DefaultValue are applied, and only when a matching
            // row is found in the given grid; the method serves both the main and the sub grid.
            foreach (Question question in actionScopingQuestionObject.ScopingQuestion)
            {
                // Any exception while applying one question drops the remaining steps for that
                // question, including disabling, and the loop continues with the next one.
                try
                {
                    if (question != null && question.DefaultValue != null)
                    {
                        DataGridViewRow dgvRow = this.GetDatagridRow(question.ElementID, dg, true);
                        if (dgvRow != null)
                        {


                            ///Dont worry because before prefilling this row we will disable it and fill its value at last.
                            ///If any row is disabled then select taxonomy option won't work well so we need to select taxonomy first 
                            ///and then disable element.
                            if (dgvRow.Tag != null && dgvRow.Tag is Question
                                && (dgvRow.Tag as Question).ElementID.ToLower().Equals("sg-dei_TaxonomyVersion".ToLower()))
                            {
                                // Runs before this row's value is filled and before any
                                // DisableCell call for it, following the ordering described in the
                                // comment above.
                                this.ComputeAndSetSelectedTaxonomy(dg, null, null, false);
                            }

                            // The type check is on the actual cell object, so combo cells put in
                            // by GetComboDatasource are told apart from plain text cells.
                            if (dgvRow.Cells["Values"].GetType().Equals(typeof(DataGridViewComboBoxCell)))
                            {
                                // A combo cell that already has a value keeps it; the saved
                                // DefaultValue only fills an empty selection.
                                if (dgvRow.Cells["Values"].Value == null)
                                {
                                    dgvRow.Cells["Values"].Value = question.DefaultValue;
                                }
                            }
                            else
                            {
                                DateTime scopingDateValue;
                                // Only these four period elements are treated as dates, matched
                                // case-insensitively; every other non-combo cell takes the
                                // question's TextValue instead.
                                if (!string.IsNullOrEmpty(question.DefaultValue) && (question.ElementID.ToLower().Equals("sg-dei_CurrentPeriodEndDate".ToLower()) || question.ElementID.ToLower().Equals("sg-dei_CurrentPeriodStartDate".ToLower()) || question.ElementID.ToLower().Equals("sg-dei_PriorPeriodEndDate".ToLower()) || question.ElementID.ToLower().Equals("sg-dei_PriorPeriodStartDate".ToLower())))
                                {
                                    if (DateTime.TryParse(question.DefaultValue, out scopingDateValue))
                                    {
                                        // Prior-period dates fill only an empty cell, so a value
                                        // already present is kept; current-period dates always
                                        // overwrite the cell.
                                        if (question.ElementID.ToLower().Equals("sg-dei_PriorPeriodEndDate".ToLower()) || question.ElementID.ToLower().Equals("sg-dei_PriorPeriodStartDate".ToLower()))
                                        {
                                            if (string.IsNullOrEmpty(Convert.ToString(dgvRow.Cells["Values"].Value)))
                                            {
                                                dgvRow.Cells["Values"].Value = scopingDateValue;
                                                // The cell ends up holding text in the format named
                                                // by the dateFormat app setting, not a DateTime; the
                                                // DateTime assigned just before is replaced.
                                                dgvRow.Cells["Values"].Value = scopingDateValue.ToString(ConfigurationSettings.AppSettings["dateFormat"]);
                                            }
                                        }
                                        else
                                        {
                                            dgvRow.Cells["Values"].Value = scopingDateValue;
                                            dgvRow.Cells["Values"].Value = scopingDateValue.ToString(ConfigurationSettings.AppSettings["dateFormat"]);
                                        }

                                    }
                                    // The period cell becomes read-only even when DefaultValue
                                    // does not parse as a date and the cell value is left
                                    // unchanged.
                                    dgvRow.Cells["Values"].ReadOnly = true;
                                }
                                else
                                {


                                    dgvRow.Cells["Values"].Value = question.TextValue;
                                }

                            }


                            // Disabling happens after the value is written, so a disabled cell
                            // still shows the saved value.
                            if (question.IsDisabled)
                            {
                                this.DisableCell(question.ElementID, dg);
                            }


                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// This method loads sub main data grid for selected element
        /// in main panel data grid
        /// </summary>
        /// <param name="dgSubQuest"> Reference of dataGridView </param>
        internal void LoadSubMainPanelScopingQuestion(DataGridView dgMainQuest, DataGridView dgSubQuest, bool isFromSaveData)
        {
            // Nothing is built when no taxonomy is loaded, but the saved-value, validation and
            // help steps at the end of the method still run on the sub grid as it is.
            if (TaxonomyManaging._DTS2 != null)
            {
                PresentationLink presentationLinkWithTags = null;
                // Lower-cased here and compared with each lower-cased role below; an empty link
                // name is contained in every role, so the first non-empty presentation link would
                // match.
                string FilingInfoExtendedLink = this.GetScopingQuestionExtendedLinkName().ToLower();


                // Searches linkbases in order and stops at the first link whose role contains the
                // name, so later matches in other linkbases are ignored.
                foreach (PresentationLinkbase presentationLinkbase in TaxonomyManaging._DTS2.PresentationLinkbases)
                {
                    if (presentationLinkbase != null && presentationLinkbase.PresentationLinks != null
                        && presentationLinkbase.PresentationLinks.Count > 0)
                    {
                        presentationLinkWithTags = presentationLinkbase.PresentationLinks
                                                                        .Find(item => item.Role.ToLower().Contains(FilingInfoExtendedLink));
                        if (presentationLinkWithTags != null)
                        {
                            break;
                        }
                    }
                }

                if (presentationLinkWithTags != null)
                {
                    dgSubQuest.CurrentCell = null;

                    #region Clear All Rows From Current Sub Grid

                    // The sub grid is cleared only when it is enabled; a disabled grid with rows
                    // keeps them and gets the new rows added after them.
                    if (dgSubQuest.Rows.Count > 0)
                    {
                        if (dgSubQuest.Enabled)
                        {
                            dgSubQuest.CurrentCell = dgSubQuest["FilingInformation", 0];

                            dgSubQuest.Rows.Clear();
                        }
                    }



                    #endregion

                    // Gives the element hrefs of the whole arc tree in depth-first order, each
                    // level sorted by order id.
                    List<string> tags = this.GetAllTagsInPresentationLink(presentationLinkWithTags.PresArcs);
                    string label = string.Empty;


                    foreach (string tag in tags)
                    {
                        string tempFinalElement = tag;

                        label = string.Empty;
                        // Preferred labels are looked up only among the direct children of the
                        // first arc, so deeper elements and the first arc itself keep an empty
                        // label.
                        if (presentationLinkWithTags.PresArcs != null
                            && presentationLinkWithTags.PresArcs.Count >= 1
                           && presentationLinkWithTags.PresArcs[0].Children != null
                            && presentationLinkWithTags.PresArcs[0].Children.Count >= 1
                          )
                        {
                            // A child matches when either its ToHref or its ToLabel equals the
                            // tag, ignoring case.
                            PresentationArc childPresArc = presentationLinkWithTags
                                                           .PresArcs[0].Children.Find(
                                                              item => (item.ToHref.ToLower().Equals(tempFinalElement.ToLower()))
                                                                 ||
                                                                 (item.ToLabel.ToLower().Equals(tempFinalElement.ToLower())));
                            if (childPresArc != null)
                            {
                                label = childPresArc.PreferredLabel;
                            }
                        }

                        SetElementLabelAndValueOfSubQuestDataGrid(tag, dgSubQuest, dgMainQuest, label);
                    }

                    (dgSubQuest.FindForm() as FrmScopingQuestion).btnSubMainSubmit.Enabled = true;
                }

            }

            // Saved answers are applied to the sub grid only when loading from saved data and the
            // main load has already read them into actionScopingQuestionObject.
            if (this.actionScopingQuestionObject != null && isFromSaveData)
            {
                this.SetMainDatagridScopingQuestionValues(dgSubQuest, this.actionScopingQuestionObject);
            }
            // Validations, the saved-object load, main-click validation and help icons follow in
            // this order, after the rows and any saved values exist.
            this.AfterEntryPointSelectValidations(dgMainQuest, dgSubQuest);
            LoadDatagridFromSavedQuestionObjects(dgSubQuest);
            this.ValidateAfterMainClick(dgMainQuest, dgSubQuest, false);
            ActionScopingIconHelp.GetInstance().LoadScopingIconHelp(dgSubQuest);


        }

        /// <summary>
        /// this method used to manipulate some tags based validation
        /// </summary>
        internal void AfterEntryPointSelectValidations(DataGridView dgMainQuestion, DataGridView dgSubQuestion)
        {
            // The main-grid value of the accounting-standard question picks which sub-grid cells
            // are disabled; the value "1" disables the income-and-retained-earnings question.
            if (this.GetDatagridRowCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMainQuestion).Equals("1"))
            {
                this.DisableCell("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion);
            }
            else if (this.GetDatagridRowCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMainQuestion).Equals("2")
                || this.GetDatagridRowCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMainQuestion).Equals("0"))
            {

            }
        }



        /// <summary>
        /// This method returns back Extended element name which was set in config file
        /// which is used to filter Presentation linkrole from the
        /// taxonomy for question panel
        /// </summary>
        private string GetScopingQuestionExtendedLinkName()
        {
            // Returns the configured ELR, or an empty string when the configuration, its Scoping
            // section or the ELR itself is missing or empty.
            if (DataStructure.CustomConfigureAppObject != null && DataStructure.CustomConfigureAppObject.Scoping != null
              && !string.IsNullOrEmpty(DataStructure.CustomConfigureAppObject.Scoping.ELR))
            {
                return DataStructure.CustomConfigureAppObject.Scoping.ELR;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This method returns list of tags which are available
        /// under selected element in DataGrid of Main question
        /// </summary>
        /// <param name="listOfArcs"> List of presentation arcs </param>
        private List<string> GetAllTagsInPresentationLink(List<PresentationArc> listOfArcs)
        {
            // Sorting happens in place, so the caller's arc lists, including every nested Children
            // list reached by recursion, are reordered by order id.
            PresentationArc_SortByOrderID presentationArcSort = new PresentationArc_SortByOrderID();
            listOfArcs.Sort(presentationArcSort);
            List<string> tagsHref = new List<string>();


            // Find is used only to visit each arc: the predicate always returns false, so no item
            // is ever selected and every arc is walked.
            listOfArcs.Find(item =>
            {
                if (!(string.IsNullOrEmpty(item.ToHref)))
                {
                    // Arcs with a null or empty ToHref add no tag but still have their children
                    // visited.
                    tagsHref.Add(item.ToHref);
                }
                // Children are added right after their parent, giving pre-order. For example, arc
                // A with children B and C, followed by arc D, gives A, B, C, D.
                if (item.Children != null && item.Children.Count > 0)
                    tagsHref.AddRange(GetAllTagsInPresentationLink(item.Children));

                return false;
            }
                );

            // Returns an empty list when the given list is empty; a null list throws at the Sort
            // call.
            return tagsHref;

        }


        #endregion

        #endregion



    }
}
