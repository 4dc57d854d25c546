/*
 * Reads and writes the cells of the scoping-question grids, where each row pairs a
 * "FilingInformation" label column with a "Values" column whose Tag holds the question's element
 * ID. Nearly every accessor finds its row through GetDatagridRow, either by label text or by that
 * Tag, and writers copy the final cell value back into the Question kept in the row's Tag so the
 * model follows the grid. SelectTaxonomy turns answers in the main grid into a package name.
 * LoadTaxonomyProcess starts a background thread that loads the taxonomy and then fills the sub
 * grid, and MapTagAndValues copies a grid's rows into Question objects.
 */
namespace braroMex.IXVIVEL.Utility
{
    using braroMex.IXVIVEL.Classes;
    using braroMex.IXVIVEL.UI.Forms;
    using braroMex.braroMexCore.Classes;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using TaxonomyLoader;

    public partial class ActionScopingQuestion
    {
        /// <summary>
        /// Finds the row by its label text, not by element ID, and then rebuilds the "Values" cell:
        /// a combo box when the question has items, otherwise a read-only text cell.
        /// </summary>
        private void SetDatagridComboCellValue(string questionID, DataGridView dgMainQuestion, Question itemsCellValue)
        {
            string firstColumnKey = string.Empty;
            firstColumnKey = string.Empty;
            // When the configured scoping list is non-empty, questionID must be present in it,
            // because the Find result is dereferenced for its Label without a null check.
            if ((DataStructure.CustomConfigureAppObject != null) && ((DataStructure.CustomConfigureAppObject.Scoping != null) && (DataStructure.CustomConfigureAppObject.Scoping.Question.Count > 0)))
            {
                firstColumnKey = DataStructure.CustomConfigureAppObject.Scoping.Question.Find(qe => qe.ElementID.Equals(questionID)).Label;
            }
            DataGridViewRow rowComboCell = this.GetDatagridRow(firstColumnKey, dgMainQuestion, false);
            if (((rowComboCell != null) && (rowComboCell.Cells.Count > 0)) && (itemsCellValue != null))
            {
                if ((itemsCellValue.Item != null) && (itemsCellValue.Item.Count > 0))
                {
                    // The current value is read before the cell is replaced, so the user's choice
                    // survives the swap to a new combo cell.
                    string selectedCBValue = Convert.ToString(rowComboCell.Cells["Values"].Value);
                    itemsCellValue.DefaultValue = selectedCBValue;
                    // GetComboDatasource builds the new combo cell from itemsCellValue, which
                    // already carries the old value as its DefaultValue.
                    rowComboCell.Cells["Values"] = this.GetComboDatasource(itemsCellValue);
                    rowComboCell.Cells["Values"].ReadOnly = false;
                    // A value not found among the items is still written back unchanged.
                    rowComboCell.Cells["Values"].Value = this.GetSelectedValue(itemsCellValue.Item, selectedCBValue);
                }
                else
                {
                    rowComboCell.Cells["Values"] = new DataGridViewTextBoxCell();
                    rowComboCell.Cells["Values"].ReadOnly = true;
                    // Storing the element ID in the Tag lets later lookups with isKeyElementID
                    // true find this row.
                    rowComboCell.Cells["Values"].Tag = itemsCellValue.ElementID;
                    if (itemsCellValue.DefaultValue != null)
                    {
                        rowComboCell.Cells["Values"].Value = itemsCellValue.DefaultValue;
                    }
                    else
                    {
                        rowComboCell.Cells["Values"].Value = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value of the first item whose value equals oldVal, or oldVal itself when no
        /// item matches. Items with a null value would throw on Equals.
        /// </summary>
        private string GetSelectedValue(List<Item> list, string oldVal)
        {
            Item objItem = list.Find(item => item.value.Equals(oldVal));
            if (objItem != null)
            {
                return objItem.value;
            }
            return oldVal;
        }

        /// <summary>
        /// Finds the row by element ID and stores cellValue in one of three ways, chosen by
        /// question ID and content.
        /// </summary>
        public void SetDatagridTextCellValue(string questionID, DataGridView dgMainQuestion, string cellValue)
        {
            DataGridViewRow row = GetDatagridRow(questionID, dgMainQuestion, true);
            if ((row != null) && (row.Cells.Count > 0))
            {
                int n;
                // The four period date questions are compared case-insensitively. A non-empty
                // value for one of them must parse as a date, or DateTime.Parse throws.
                if (!string.IsNullOrEmpty(cellValue) && (questionID.ToLower().Equals("sg-dei_CurrentPeriodStartDate".ToLower()) || questionID.ToLower().Equals("sg-dei_CurrentPeriodEndDate".ToLower()) || questionID.ToLower().Equals("sg-dei_PriorPeriodStartDate".ToLower()) || questionID.ToLower().Equals("sg-dei_PriorPeriodEndDate".ToLower())))
                {
                    row.Cells["Values"].Value = DateTime.Parse(cellValue);
                    // The stored text is re-formatted with the "dateFormat" app setting, so the
                    // grid shows every date in one layout.
                    row.Cells["Values"].Value = DateTime.Parse(cellValue).ToString(ConfigurationSettings.AppSettings["dateFormat"]);
                }
                else if (int.TryParse(cellValue, out n))
                {
                    // Integer text is stored as given, without translation.
                    row.Cells["Values"].Value = cellValue;
                }
                else
                {
                    // Other text is treated as a combo item name or value and becomes that item's
                    // value. For an item with Name "A" and value "2", an input of "A" stores "2".
                    // When the cell is not a combo, or no item matches, the stored value is an
                    // empty string.
                    cellValue = GetDatagridRowCellValue(cellValue, questionID, dgMainQuestion);
                    row.Cells["Values"].Value = cellValue;
                }
                // Keeps the row's Question in step with the cell, so a later MapTagAndValues or
                // save sees the same value.
                Question objQuestTemp = row.Tag as Question;
                if (objQuestTemp != null)
                {
                    objQuestTemp.DefaultValue = Convert.ToString(row.Cells["Values"].Value);
                }
                else
                {
                    Question objQuestion = row.Tag as Question;
                    if (objQuestion != null)
                    {
                        objQuestion.DefaultValue = Convert.ToString(row.Cells["Values"].Value);
                    }
                }
            }
        }
        /// <summary>
        /// Works like SetDatagridTextCellValue, but also makes the whole row read-only once the
        /// value is written.
        /// </summary>
        public void SetDatagridTextCellValueAndDisable(string questionID, DataGridView dgMainQuestion, string cellValue)
        {
            DataGridViewRow row = GetDatagridRow(questionID, dgMainQuestion, true);
            if ((row != null) && (row.Cells.Count > 0))
            {
                int n;
                if (!string.IsNullOrEmpty(cellValue) && (questionID.ToLower().Equals("sg-dei_CurrentPeriodStartDate".ToLower()) || questionID.ToLower().Equals("sg-dei_CurrentPeriodEndDate".ToLower()) || questionID.ToLower().Equals("sg-dei_PriorPeriodStartDate".ToLower()) || questionID.ToLower().Equals("sg-dei_PriorPeriodEndDate".ToLower())))
                {
                    row.Cells["Values"].Value = DateTime.Parse(cellValue);
                    row.Cells["Values"].Value = DateTime.Parse(cellValue).ToString(ConfigurationSettings.AppSettings["dateFormat"]);
                }
                else if (int.TryParse(cellValue, out n))
                {
                    row.Cells["Values"].Value = cellValue;
                }
                else
                {
                    cellValue = GetDatagridRowCellValue(cellValue, questionID, dgMainQuestion);
                    row.Cells["Values"].Value = cellValue;
                }
                if (row != null)
                {
                    // Locking the row stops the user from editing the value set here.
                    row.ReadOnly = true;
                }
                Question objQuestTemp = row.Tag as Question;
                if (objQuestTemp != null)
                {
                    objQuestTemp.DefaultValue = Convert.ToString(row.Cells["Values"].Value);
                }
                else
                {
                    Question objQuestion = row.Tag as Question;
                    if (objQuestion != null)
                    {
                        objQuestion.DefaultValue = Convert.ToString(row.Cells["Values"].Value);
                    }
                }
            }
        }
        /// <summary>
        /// Derives a taxonomy package name from five main-grid answers, each read as the raw
        /// "Values" string. The branches are tested in order and the first match wins. A question
        /// missing from the grid reads as an empty string and matches none of the codes.
        /// </summary>
        public string SelectTaxonomy(DataGridView dg)
        {
            string txtPackageName = string.Empty;
            string strTypeOfAccntStd = this.GetDatagridRowCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dg);
            string strXBRLInstanceDocPrepared = this.GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dg);
            string strTypeOfCompany = this.GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dg);
            string strTypeOfCharity = this.GetDatagridRowCellValue("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dg);
            string strTypeOfXBRLInstance = this.GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dg);
            string selecteTaxonomyPackageName;
            // Example: prepared "1" with standard "3" and company type "4" gives "SFRS". Company
            // types "1", "2" and "3" are excluded here.
            if (((strXBRLInstanceDocPrepared.Equals("1") && ((strTypeOfAccntStd.Equals("3") || strTypeOfAccntStd.Equals("1")) || strTypeOfAccntStd.Equals("6"))) && !strTypeOfCompany.Equals("1")) && !strTypeOfCompany.Equals("2") && !strTypeOfCompany.Equals("3"))
            {
                selecteTaxonomyPackageName = "SFRS";
            }
            else if (((strXBRLInstanceDocPrepared.Equals("1") && strTypeOfAccntStd.Equals("2")) && !strTypeOfCompany.Equals("1")) && !strTypeOfCompany.Equals("3"))
            {
                selecteTaxonomyPackageName = "SFRS for SE";
            }
            else if ((strXBRLInstanceDocPrepared.Equals("2") && strTypeOfXBRLInstance.Equals("2")) && (((!strTypeOfAccntStd.Equals("1") && !strTypeOfAccntStd.Equals("2")) && !strTypeOfAccntStd.Equals("3")) && !strTypeOfAccntStd.Equals("5")) && !strTypeOfAccntStd.Equals("6"))
            {
                selecteTaxonomyPackageName = "General Company";
            }
            else if ((strXBRLInstanceDocPrepared.Equals("2") && strTypeOfXBRLInstance.Equals("3")) && ((!strTypeOfAccntStd.Equals("1") && !strTypeOfAccntStd.Equals("3")) && !strTypeOfAccntStd.Equals("5")) && !strTypeOfAccntStd.Equals("6"))
            {
                selecteTaxonomyPackageName = "Financial Institutions";
            }
            else if ((strXBRLInstanceDocPrepared.Equals("2") && strTypeOfXBRLInstance.Equals("4")) && ((!strTypeOfAccntStd.Equals("1") && !strTypeOfAccntStd.Equals("3")) && !strTypeOfAccntStd.Equals("5")) && !strTypeOfAccntStd.Equals("6"))
            {
                selecteTaxonomyPackageName = "Insurance companies";
            }
            else if ((strXBRLInstanceDocPrepared.Equals("2") && strTypeOfXBRLInstance.Equals("5")) && (((!strTypeOfAccntStd.Equals("1") && !strTypeOfAccntStd.Equals("2")) && !strTypeOfAccntStd.Equals("3")) && !strTypeOfAccntStd.Equals("5")) && !strTypeOfAccntStd.Equals("6"))
            {
                selecteTaxonomyPackageName = "General Company";
            }
            else if ((strXBRLInstanceDocPrepared.Equals("2") && strTypeOfXBRLInstance.Equals("6")) && (((!strTypeOfAccntStd.Equals("1") && !strTypeOfAccntStd.Equals("2")) && !strTypeOfAccntStd.Equals("3")) && !strTypeOfAccntStd.Equals("5")) && !strTypeOfAccntStd.Equals("6"))
            {
                selecteTaxonomyPackageName = "General Company";
            }
            else
            {
                // When no branch matches, the result is the empty string.
                selecteTaxonomyPackageName = txtPackageName;
            }
            return selecteTaxonomyPackageName;
        }

        /// <summary>
        /// Writes cellValue into the cell without the date or combo translation used by
        /// SetDatagridTextCellValue, then mirrors it into the row's Question.
        /// </summary>
        public void SetDatagridComboCellText(string questionID, DataGridView dgMainQuestion, string cellValue)
        {
            DataGridViewRow row = this.GetDatagridRow(questionID, dgMainQuestion, true);
            if ((row != null) && (row.Cells.Count > 0))
            {
                row.Cells["Values"].Value = cellValue;
                Question objQuestTemp = row.Tag as Question;
                if (objQuestTemp != null)
                {
                    objQuestTemp.DefaultValue = Convert.ToString(row.Cells["Values"].Value);
                }
                else
                {
                    Question objQuestion = row.Tag as Question;
                    if (objQuestion != null)
                    {
                        objQuestion.DefaultValue = Convert.ToString(row.Cells["Values"].Value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the formatted value, which for a combo cell is the shown text rather than the
        /// stored item value. It returns an empty string when the element ID has no row.
        /// </summary>
        public string GetDatagridRowCellText(string questionID, DataGridView dgMainQuestion)
        {
            string cellVal = string.Empty;
            DataGridViewRow objDGRow = this.GetDatagridRow(questionID, dgMainQuestion, true);
            if ((objDGRow != null) && (objDGRow.Cells.Count > 0))
            {
                cellVal = Convert.ToString(objDGRow.Cells["Values"].FormattedValue);
            }
            return cellVal;
        }

        /// <summary>
        /// Returns the label column's value for the row found by element ID, or an empty string
        /// when there is none.
        /// </summary>
        private string GetDatagridRowCellName(string questionID, DataGridView dgMainQuestion)
        {
            string cellVal = string.Empty;
            DataGridViewRow objDGRow = this.GetDatagridRow(questionID, dgMainQuestion, true);
            if ((objDGRow != null) && (objDGRow.Cells.Count > 0))
            {
                cellVal = Convert.ToString(objDGRow.Cells["FilingInformation"].Value);
            }
            return cellVal;
        }

        /// <summary>
        /// Returns the raw stored value of the "Values" cell, or an empty string when no row
        /// carries this element ID.
        /// </summary>
        internal string GetDatagridRowCellValue(string questionID, DataGridView dgMainQuestion)
        {
            string cellVal = string.Empty;
            DataGridViewRow objDGRow = this.GetDatagridRow(questionID, dgMainQuestion, true);
            if ((objDGRow != null) && (objDGRow.Cells.Count > 0))
            {
                cellVal = Convert.ToString(objDGRow.Cells["Values"].Value);
            }
            return cellVal;
        }

        /// <summary>
        /// True when some row's "Values" Tag matches questionID, ignoring case.
        /// </summary>
        public bool IsTagExistInDatagrid(string questionID, DataGridView dg)
        {
            DataGridViewRow objDGRow = this.GetDatagridRow(questionID, dg, true);
            return (objDGRow != null) && (objDGRow.Cells.Count > 0);
        }

        /// <summary>
        /// Maps a shown text or a stored value to the stored value of the matching combo item. It
        /// returns an empty string when the row is missing, the cell is not a combo bound to a List
        /// of Item, or nothing matches.
        /// </summary>
        public string GetDatagridRowCellValue(string cellTextValue, string questionID, DataGridView dg)
        {
            string cellVal = string.Empty;
            string firstColumnKey = string.Empty;
            if ((DataStructure.CustomConfigureAppObject != null) && ((DataStructure.CustomConfigureAppObject.Scoping != null) && (DataStructure.CustomConfigureAppObject.Scoping.Question.Count > 0)))
            {
                DataStructure.CustomConfigureAppObject.Scoping.Question.Find(qe => (qe.ElementID != null) && qe.ElementID.Equals(questionID));
            }
            DataGridViewRow row = null;
            if (!string.IsNullOrEmpty(firstColumnKey))
            {
                row = this.GetDatagridRow(firstColumnKey, dg, true);
            }
            // The row is looked up by the element ID stored in the "Values" cell Tag.
            if (row == null)
            {
                row = this.GetDatagridRow(questionID, dg, true);
            }
            if ((row != null) && (row.Cells.Count > 0))
            {
                DataGridViewComboBoxCell objCBCell = row.Cells["Values"] as DataGridViewComboBoxCell;
                if (objCBCell != null)
                {
                    // Setting the flat style changes only how the cell is drawn, not the value
                    // returned.
                    objCBCell.FlatStyle = FlatStyle.Flat;
                    if (((objCBCell != null) && (objCBCell.Items != null)) && ((objCBCell.Items.Count > 0) && (objCBCell.DataSource as List<Item> != null)))
                    {
                        // Either the item value or its Name may match, so both "2" and "A" lead to
                        // value "2" for an item with Name "A" and value "2".
                        Item found = ((List<Item>)objCBCell.DataSource).Find(item => item.value.Equals(cellTextValue) || item.Name.Equals(cellTextValue));
                        cellVal = found == null ? cellVal : found.value;
                    }
                }
            }
            return cellVal;
        }

        /// <summary>
        /// Returns the first row whose key matches case-insensitively, or null. With isKeyElementID
        /// false the key is the label column's shown text. With it true, the key is the "Values"
        /// cell Tag. Rows with fewer than two cells are skipped, and firstColumnKey must not be
        /// null because it is lowercased.
        /// </summary>
        public DataGridViewRow GetDatagridRow(string firstColumnKey, DataGridView dgMainQuestion, bool isKeyElementID)
        {
            if (!isKeyElementID)
            {
                foreach (DataGridViewRow row in dgMainQuestion.Rows)
                {
                    if (((row != null) && (row.Cells.Count > 1)) && ((row.Cells["FilingInformation"].FormattedValue != null) && Convert.ToString(row.Cells["FilingInformation"].FormattedValue).ToLower().Equals(firstColumnKey.ToLower())))
                    {
                        return row;
                    }
                }
                return null;
            }
            foreach (DataGridViewRow row in dgMainQuestion.Rows)
            {
                if (((row != null) && (row.Cells.Count > 1)) && ((row.Cells["Values"].Tag != null) && Convert.ToString(row.Cells["Values"].Tag).ToLower().Equals(firstColumnKey.ToLower())))
                {
                    return row;
                }
            }
            return null;
        }

        internal bool ValidationMainPanel(DataGridView dgMainQuestion, DataGridView dgSubQuestion, bool suppressMessage)
        {
            return true;
        }

        /// <summary>
        /// Moves the grid's focus and selection to the "Values" cell of the row with this element
        /// ID. It does nothing for an empty tag or an unknown ID.
        /// </summary>
        public void SelectGridItem(string tag, DataGridView dg)
        {
            if (!string.IsNullOrEmpty(tag))
            {
                DataGridViewRow objDGRow = this.GetDatagridRow(tag, dg, true);
                if ((objDGRow != null) && (objDGRow.Cells.Count > 0))
                {
                    // Clearing the current cell and calling EndEdit first commits any edit still
                    // open in another cell before the focus moves.
                    dg.CurrentCell = null;
                    dg.EndEdit();
                    dg.Focus();
                    // Making the cell current also scrolls the grid so the row is in view.
                    dg.CurrentCell = objDGRow.Cells["Values"];
                    objDGRow.Cells["Values"].Selected = true;
                    dg.EndEdit();
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread started by LoadTaxonomyProcess. It expects a list in the order
        /// main grid, sub grid, a string, then a flag, matching the list built there.
        /// </summary>
        internal void LoadTaxonomy(object lstObject)
        {
            try
            {
                List<object> lstArguments = lstObject as List<object>;
                DataGridView dgMain = lstArguments[0] as DataGridView;
                DataGridView dgSub = lstArguments[1] as DataGridView;
                // The flag at index 3 is parsed from its string form, so a missing or non-boolean
                // entry throws and ends up in the empty catch.
                bool isFromSavedData = bool.Parse(Convert.ToString(lstArguments[3]));
                string taxonomyVersionNo = Convert.ToString(lstArguments[2]);
                if (DataStructure.TaxonomyTableXMLPathObject != null)
                {
                    string downloadPath = CommonData.GetPath("Download");
                    string taxonomyPath = CommonUtil.GetApplicationStartupPath() + DataStructure.TaxonomyTableXMLPathObject.TaxonomyPath;
                    TaxonomyLoading objEntireTaxonomyLoading = new TaxonomyLoading(downloadPath, (ProxySettings)null, (System.ComponentModel.BackgroundWorker)null);
                    // Loads the whole taxonomy found at the path set in
                    // DataStructure.TaxonomyTableXMLPathObject, under the application startup
                    // folder.
                    objEntireTaxonomyLoading.LoadEntireTaxonomy(taxonomyPath, true, true, true);
                    if (!isFromSavedData)
                    {
                        // For a fresh load, filling the sub grid is posted to the sub grid's UI
                        // thread with BeginInvoke, so this thread does not wait for it.
                        dgSub.BeginInvoke(new MethodInvoker(() => this.LoadSubMainPanelScopingQuestion(dgMain, dgSub, isFromSavedData)));
                    }
                    else
                    {
                        // For saved data, the sub grid is filled directly on the current thread.
                        LoadSubMainPanelScopingQuestion(dgMain, dgSub, isFromSavedData);
                    }
                }
            }
            catch
            {
            }
        }

        private void SaveDTS()
        {
        }
        /// <summary>
        /// Reads the shown taxonomy version text from the main grid and maps it to a file through
        /// configuration. It starts the load thread only when that file exists.
        /// </summary>
        internal void LoadTaxonomyProcess(DataGridView dgMain, DataGridView dgSub, bool isFromSavedData)
        {
            string taxonomyNameVersion = GetDatagridRowCellText("sg-dei_TaxonomyVersion", dgMain);
            string taxonomyFile = CommonUtil.GetApplicationStartupPath() + GetTaxonomyFileName(taxonomyNameVersion);
            // An unknown version maps to an empty name, so the path is the startup folder itself.
            // File.Exists is false for a folder, so nothing is started.
            if (File.Exists(taxonomyFile))
            {
                List<Object> lstArguments = new List<object>();
                lstArguments.Add(dgMain);
                lstArguments.Add(dgSub);
                lstArguments.Add(taxonomyFile);
                lstArguments.Add(isFromSavedData);
                // The thread is kept in a field, so IsTaxonomyLoadingProcessActive can inspect it
                // later.
                thrdLoadTaxonomy = new Thread(new ParameterizedThreadStart(LoadTaxonomy));
                // As a background thread, it does not keep the process alive when the application
                // exits.
                thrdLoadTaxonomy.IsBackground = true;
                thrdLoadTaxonomy.Start(lstArguments);
            }
        }

        /// <summary>
        /// Returns the configured TaxonomyPath of the entry whose TaxonomyNameID equals the given
        /// text exactly, or an empty string.
        /// </summary>
        private string GetTaxonomyFileName(string TaxonomyNameVersion)
        {
            string taxonomyFileName = string.Empty;
            if ((DataStructure.CustomConfigureAppObject != null) && ((DataStructure.CustomConfigureAppObject.MappingTaxonomy != null) && (DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.Count > 0)))
            {
                TaxonomyName found = DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.Find(tn => tn.TaxonomyNameID.Equals(TaxonomyNameVersion));
                taxonomyFileName = found == null ? string.Empty : found.TaxonomyTableXMLPath.TaxonomyPath;
            }
            return taxonomyFileName;
        }
        /// <summary>
        /// Returns true when no load thread was ever started or the last one has stopped. It
        /// returns false while the thread is in any other state.
        /// </summary>
        internal bool IsTaxonomyLoadingProcessActive()
        {
            if ((this.thrdLoadTaxonomy == null) || (this.thrdLoadTaxonomy.ThreadState == (System.Threading.ThreadState.Stopped)))
            {
                return true;
            }
            return false;
        }

        internal bool ValidateFillingInfoExtendedLink(DataGridView dgMainQuestion, DataGridView dgSubQuestion)
        {
            return this.ScopingFieldValidation(dgMainQuestion, dgSubQuestion, false);
        }

        /// <summary>
        /// Copies every row that has an element ID in its "Values" Tag into a new Question. Each
        /// row's Tag must be a Question, since its IsDisabled and type are read without a null
        /// check.
        /// </summary>
        internal void MapTagAndValues(DataGridView dg)
        {
            // The holder object and its list are created on first use, so repeated calls add to
            // the same list.
            if (actionScopingQuestionObject == null)
                actionScopingQuestionObject = new ActionScopingQuestion();

            if (actionScopingQuestionObject.ScopingQuestion == null)
                actionScopingQuestionObject.ScopingQuestion = new List<Question>();

            foreach (DataGridViewRow drView in dg.Rows)
            {
                if ((drView != null) && (drView.Cells.Count > 0) && drView.Cells["Values"].Tag != null)
                {
                    Question objQuestObject = drView.Tag as Question;
                    Question item = new Question();
                    item.DefaultValue = Convert.ToString(drView.Cells["Values"].Value);
                    item.TextValue = Convert.ToString(drView.Cells["Values"].FormattedValue);
                    item.ElementID = Convert.ToString(drView.Cells["Values"].Tag);
                    item.Label = Convert.ToString(drView.Cells["FilingInformation"].Tag);
                    // Line breaks and tabs are stripped from both value forms, except for the
                    // company name question, which keeps its text as entered.
                    if (!string.IsNullOrEmpty(item.ElementID) && !item.ElementID.ToLower().Equals("sg-dei_NameOfCompany".ToLower()))
                    {
                        if (!string.IsNullOrEmpty(item.DefaultValue))
                        {
                            item.DefaultValue = item.DefaultValue.Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);
                        }
                        if (!string.IsNullOrEmpty(item.TextValue))
                        {
                            item.TextValue = item.TextValue.Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);
                        }
                    }
                    item.IsDisabled = objQuestObject.IsDisabled;
                    item.type = objQuestObject.type;
                    if ((actionScopingQuestionObject != null) && (actionScopingQuestionObject.ScopingQuestion != null))
                    {
                        // A question is added only when none with the same element ID is already
                        // in the list, so on repeated calls the first copy is kept and later
                        // values are not stored there.
                        if (!actionScopingQuestionObject.ScopingQuestion.Exists(qe => qe.ElementID.Equals(objQuestObject.ElementID)))
                        {
                            actionScopingQuestionObject.ScopingQuestion.Add(item);
                        }
                    }
                    // SetTagValues still receives every row's current value, whether or not the
                    // Question was added above.
                    SetTagValues(Convert.ToString(drView.Cells["Values"].Tag), Convert.ToString(drView.Cells["Values"].Value), Convert.ToString(drView.Cells["Values"].FormattedValue));
                }
            }
        }

        /// <summary>
        /// Rebuilds the sub grid from the taxonomy first, then fills it with saved answers. The
        /// rows must exist before saved values can be matched to them.
        /// </summary>
        public void CreateLoadPanel2DatagridFromSavedQuestionObjects(DataGridView dgMainQuest, DataGridView dgSubQuest)
        {
            CreateLoadPanel2Datagrid(dgMainQuest, dgSubQuest);
            LoadDatagridFromSavedQuestionObjects(dgSubQuest);
        }
        
        /// <summary>
        /// Does nothing until a taxonomy has been loaded into TaxonomyManaging._DTS. It rebuilds
        /// the sub grid from the first presentation link whose role contains "Filing information".
        /// </summary>
        internal void CreateLoadPanel2Datagrid(DataGridView dgMainQuest, DataGridView dgSubQuest)
        {
            if (TaxonomyManaging._DTS != null)
            {
                PresentationLink objLM = null;
                string FilingInfoExtendedLink = string.Empty;
                foreach (PresentationLinkbase link in TaxonomyManaging._DTS.PresentationLinkbases)
                {
                    if ((link != null) && ((link.PresentationLinks != null) && (link.PresentationLinks.Count > 0)))
                    {
                        objLM = link.PresentationLinks.Find(presLink => presLink.Role.Contains("Filing information"));
                        if (objLM != null)
                        {
                            break;
                        }
                    }
                }
                if (objLM != null)
                {
                    // Clearing the current cell before Rows.Clear lets the rows be removed without
                    // the grid still pointing at one of them.
                    dgSubQuest.CurrentCell = null;
                    if (dgSubQuest.Rows.Count > 0)
                    {
                        if (dgSubQuest.Enabled)
                        {
                            dgSubQuest.CurrentCell = dgSubQuest["FilingInformation", 0];
                            dgSubQuest.Rows.Clear();
                        }
                        else
                        {
                            dgSubQuest.Rows.Clear();
                        }
                    }
                    // One sub-grid row is set up for each element tag found in the link's arcs.
                    List<string> lstTags = GetAllTagsInPresentationLink(objLM.PresArcs);
                    FilingInfoExtendedLink = string.Empty;
                    foreach (string tag in lstTags)
                    {
                        // The preferred label is reset for each tag, so a tag without a matching
                        // child arc gets an empty label, not the previous tag's label.
                        FilingInfoExtendedLink = string.Empty;
                        if (((objLM.PresArcs != null) && ((objLM.PresArcs.Count >= 1) && (objLM.PresArcs[0].Children != null))) && (objLM.PresArcs[0].Children.Count >= 1))
                        {
                            // Only the direct children of the first root arc are searched, matched
                            // by the element ID of their target.
                            PresentationArc objPreArc = objLM.PresArcs[0].Children.Find(preArc => preArc.ToHref.ElementId().Equals(tag));
                            if (objPreArc != null)
                            {
                                FilingInfoExtendedLink = objPreArc.PreferredLabel;
                            }
                        }
                        this.SetElementLabelAndValueOfSubQuestDataGrid(tag, dgSubQuest, dgMainQuest, FilingInfoExtendedLink);
                    }
                    ((dgSubQuest.FindForm() as FrmScopingQuestion)).btnSubMainSubmit.Enabled = true;
                }
            }
        }
    }
}
