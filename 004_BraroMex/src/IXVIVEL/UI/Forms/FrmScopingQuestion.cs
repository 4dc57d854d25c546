/*
 * Drives a two-stage scoping questionnaire held in two grids: the main grid is answered first and
 * committed with the Next/Edit button, which locks it, picks a taxonomy and loads it, then enables
 * the sub grid. The Proceed button validates the sub grid and snapshots the in-memory DTS so
 * failures can put it back. When saved scoping data exists, it runs the retain-data steps for a
 * taxonomy, nature or statement switch, then saves the answers to the workbook and runs the
 * package startup. One form object is kept in a static field and reused, because Dispose only
 * hides it. Editing-control KeyUp and combo SelectionChangeCommitted handlers funnel into
 * ChangeTaxonomy, and the executingMouseDown flag keeps CellEnter from opening the date dialog
 * while MouseDown or a programmatic Focus is in progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.UI.UserControls;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.Classes;
using braroMex.braroMexCore.UI.Forms;
using braroMex.braroMexCore.UI.UserControls;
using braroMex.braroMexCore.Utility;
using TaxonomyLoader;

namespace braroMex.IXVIVEL.UI.Forms
{
    public partial class FrmScopingQuestion : Form
    {
        #region Variables

        /// <summary>
        /// Container created by InitializeComponent; the ErrorProvider for the grids is registered
        /// in it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Path of the taxonomy last handed to the loader by the Next button. btnMainSubmit_Click
        /// compares it with DataStructure.TaxonomySelectedFilePath: a different or empty value
        /// starts the background load with the progress timer, while an equal value reloads
        /// synchronously. Being static, it outlives Reset and a new form object.
        /// </summary>
        internal static string SelectedTaxonomyMainDG = string.Empty;

        internal bool isFromApplicationSaveData = false;

        /// <summary>
        /// True while DataGridView_MouseDown runs, and set just before the Next handler focuses the
        /// main grid. dgQuestion_CellEnter reads it to skip opening the date dialog for cell
        /// entries caused by those paths, and then clears it after every cell entry it handles.
        /// </summary>
        private bool executingMouseDown = false;

        #endregion

        #region Constructor

        /// <summary>
        /// The single instance of the form.
        /// </summary>
        public static FrmScopingQuestion frmScopingQuestionObject = null;

        #region Constructor

        /// <summary>
        /// Private so that instances come only from GetInstance. InitializeComponent must run first
        /// because LoadEvents and LoadInitialValues both use the grids it creates.
        /// </summary>
        private FrmScopingQuestion()
        {
            this.InitializeComponent();
            this.LoadEvents();
            this.LoadInitialValues();
        }
        #endregion

        /// <summary>
        /// Creates the form on the first call and afterwards returns the same object until Reset
        /// clears the field. Because the Dispose override only hides the form, a closed form is
        /// handed back with its grid contents still in place.
        /// </summary>
        public static FrmScopingQuestion GetInstance()
        {
            if (frmScopingQuestionObject == null)
            {
                frmScopingQuestionObject = new FrmScopingQuestion();
            }

            return frmScopingQuestionObject;
        }
        #endregion

        #region Events
        /// <summary>
        /// Loads the initial values.
        /// </summary>
        private void LoadInitialValues ()
        {
            this.dgSubQuestion.ColumnHeadersVisible = false;
            this.dgMainQuestion.ColumnHeadersVisible = false;

            // The sub grid's columns have generic names from InitializeComponent. Renaming them to
            // the main grid's names lets the shared handlers use Cells["Values"] and
            // Columns["FilingInformation"] on either grid without knowing which grid raised the
            // event.
            this.dgSubQuestion.Columns[0].Name = "FilingInformation";
            this.dgSubQuestion.Columns[1].Name = "Values";
            this.lblImageLoader.Text = "Taxonomy loading... Please wait.";
            // Adds the help icons to both grids; FrmScopingQuestion_Load repeats this when the
            // form is first shown.
            ActionScopingIconHelp.GetInstance().LoadScopingIconHelp(this.dgMainQuestion);
            ActionScopingIconHelp.GetInstance().LoadScopingIconHelp(this.dgSubQuestion);
            this.BindingContext = new BindingContext(); // Mono binds the grids when this is first asked for (a grid's first edit), moving the current cell to the first
        }

        /// <summary>
        /// Loads the events.
        /// </summary>
        private void LoadEvents ()
        {
            // The main grid's EditingControlShowing is wired only here, whereas the sub grid's is
            // wired in InitializeComponent. Adding either handler in both places would run it
            // twice for every edit. The DataError, CellFormatting and CellEndEdit handlers are
            // shared by both grids.
            this.dgMainQuestion.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dgMainQuestion_EditingControlShowing);
            this.dgMainQuestion.DataError += new DataGridViewDataErrorEventHandler(this.dg_DataError);
            this.dgSubQuestion.DataError += new DataGridViewDataErrorEventHandler(this.dg_DataError);
            this.dgMainQuestion.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgQuestion_CellFormatting);
            this.dgSubQuestion.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgQuestion_CellFormatting);
            this.dgMainQuestion.CellEndEdit += new DataGridViewCellEventHandler(this.dgQuestion_CellEndEdit);
            this.dgSubQuestion.CellEndEdit += new DataGridViewCellEventHandler(this.dgQuestion_CellEndEdit);
        }

        /// <summary>
        /// Attaching any DataError handler stops DataGridView from showing its default error
        /// dialog. This empty body therefore makes value conversion or combo-item errors in either
        /// grid pass silently.
        /// </summary>
        private void dg_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <returns></returns>
        public bool LoadData()
        {
            // Returns whether saved scoping data exists, but checks this only while both grids are
            // still empty. A call made after the grids have rows skips the loading and returns
            // false even when saved data exists.
            bool flag = false;

            if ((this.dgMainQuestion.Rows == null || this.dgMainQuestion.RowCount == 0) && (dgSubQuestion.Rows == null || dgSubQuestion.RowCount == 0))
            {
                ActionScopingQuestion actionScopingQuestion = ActionScopingQuestion.GetInstance();
                flag = actionScopingQuestion.IsScopingSavedDataExist();
                // The saved-data flag is passed on so the loader can decide between fresh
                // questions and saved answers.
                actionScopingQuestion.LoadMainPanelScopingQuestion(this.dgMainQuestion, this.dgSubQuestion, flag);
            }

            return flag;
        }

        /// <summary>
        /// Function to hide the control.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Replaces disposal with hiding. Close on this form therefore keeps the object, its
            // grids and its handlers alive for GetInstance to show again. Since the base Dispose
            // is not called here, IsDisposed stays false, which the Proceed handler checks before
            // calling Close.
            this.Hide();
        }

        /// <summary>
        /// Handles the Load event of the FrmScopingQuestion control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void FrmScopingQuestion_Load(object sender, EventArgs e)
        {
            try
            {
                // Reloads the help icons when the form is first shown; any failure is reported
                // with the generic message and does not stop the form from opening.
                ActionScopingIconHelp.GetInstance().LoadScopingIconHelp(this.dgMainQuestion);
                ActionScopingIconHelp.GetInstance().LoadScopingIconHelp(this.dgSubQuestion);
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Checks for application exit.
        /// </summary>
        private void Check4ApplicationExit()
        {
            // When GetScopingQuestionFromSheet returns null, asks whether the application should
            // close; only a Yes answer calls CommonUtil.CloseApplication, and any other answer
            // leaves the form open.
            ActionScopingQuestion actionScopingQuestion = ActionScopingQuestion.GetInstance();
            if (actionScopingQuestion.GetScopingQuestionFromSheet() == null)
            {
                bool result = (MsgBox.Show("Application will close now. Do you want to continue?", MessageBoxIcon.Question) == DialogResult.Yes);
                if (result == true)
                {
                    CommonUtil.CloseApplication();
                }
            }
        }

        /// <summary>
        /// Handles the EditingControlShowing event of the dgSubQuestion control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewEditingControlShowingEventArgs"/> instance containing the event data.</param>
        private void dgSubQuestion_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The sub grid picks the editing behaviour by the current cell's type: combo cells get
            // a drop-down handler and every other editor gets the KeyUp handler. The main grid
            // instead decides by the row's Question type and only for column index 2.
            try
            {
                if (this.dgSubQuestion.CurrentCell.RowIndex >= 0)
                {
                    Question question = dgSubQuestion.Rows[this.dgSubQuestion.CurrentCell.RowIndex].Tag as Question;

                    // A row with no Question in its Tag goes to the else branch even when its cell
                    // is a combo, so the combo editor then receives the KeyUp handler instead.
                    if (question != null && this.dgSubQuestion.CurrentCell.GetType().Equals(typeof(DataGridViewComboBoxCell)))
                    {
                        ComboBox cb = e.Control as ComboBox;
                        // Limits the open drop-down list to 150 pixels in height, so long item
                        // lists scroll.
                        cb.DropDownHeight = 150;

                        // The grid reuses the same editing control for later edits. Removing the
                        // handler before adding it keeps exactly one subscription, however many
                        // times editing starts.
                        cb.SelectionChangeCommitted -= new EventHandler(this.cb_SelectionChangeCommitted);
                        cb.SelectionChangeCommitted += new EventHandler(this.cb_SelectionChangeCommitted);
                    }
                    else
                    {
                        e.Control.KeyUp -= new KeyEventHandler(this.Control_KeyUp);
                        e.Control.KeyUp += new KeyEventHandler(this.Control_KeyUp);
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the Control control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Control_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // A grid editing control sits inside the grid's editing panel, so the Parent of
                // its Parent is the DataGridView that owns the edited cell.
                Control txtVals = (sender as Control).Parent.Parent;

                // Checks the committed cell Value, not the text being typed; the error mark on the
                // row's Values cell is cleared only once that Value is non-empty.
                if (!string.IsNullOrEmpty(Convert.ToString((txtVals as DataGridView).Rows[(txtVals as DataGridView).CurrentCell.RowIndex].Cells["Values"].Value)))
                {
                    (txtVals as DataGridView).Rows[(txtVals as DataGridView).CurrentCell.RowIndex].Cells["Values"].ErrorText = string.Empty;
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Handles the EditingControlShowing event of the dgMainQuestion control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewEditingControlShowingEventArgs"/> instance containing the event data.</param>
        private void dgMainQuestion_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                // Reacts only when the current cell is in column index 2, the same index that
                // ChangeTaxonomy and DataGridView_MouseDown treat as the answer column.
                if (this.dgMainQuestion.CurrentCell.RowIndex >= 0 && this.dgMainQuestion.CurrentCell.ColumnIndex == 2)
                {
                    Question question = this.dgMainQuestion.Rows[this.dgMainQuestion.CurrentCell.RowIndex].Tag as Question;

                    // The type is compared case-insensitively, so "combo" and "COMBO" both count
                    // as combo questions. Unlike the sub grid, no drop-down height is set here.
                    if (question != null && question.type.ToUpper().Equals("Combo".ToUpper()))
                    {
                        ComboBox cb = e.Control as ComboBox;
                        cb.SelectionChangeCommitted -= new EventHandler(this.cb_SelectionChangeCommitted);
                        cb.SelectionChangeCommitted += new EventHandler(this.cb_SelectionChangeCommitted);
                    }
                    else
                    {
                        // Forces single-line editing so the Enter key cannot add a line break
                        // inside a main-grid answer; Control_KeyUp also removes pasted line
                        // breaks.
                        if (e.Control is TextBox)
                        {
                            (e.Control as TextBox).Multiline = false;
                        }
                        // Same removal before adding as for the combo handler, so repeated edits
                        // do not stack KeyUp subscriptions.
                        e.Control.KeyUp -= new KeyEventHandler(this.Control_KeyUp);
                        e.Control.KeyUp += new KeyEventHandler(this.Control_KeyUp);
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Handles the KeyUp event of the Control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void Control_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs after every key release in a text editor of either grid. For keys other than
            // Enter, it cleans the employee-count cell, runs ChangeTaxonomy for the edited cell,
            // and runs the special-character check for that grid. For any key, it then validates
            // the entity number in the main grid and strips control characters from the text.
            try
            {
                TextBox txtValue = sender as TextBox;
                if (e.KeyCode != Keys.Enter)
                {
                    // The DataGridView editing-control type exposes the hosting grid, and the
                    // grid's Name decides which checks apply below.
                    DataGridViewTextBoxEditingControl dataGridViewTextBoxEditingControl = sender as DataGridViewTextBoxEditingControl;

                    if (dataGridViewTextBoxEditingControl != null && dataGridViewTextBoxEditingControl.EditingControlDataGridView.Name.Equals(this.dgSubQuestion.Name))
                    {
                        long val;

                        // Only for the sub-grid cell tagged sg-dei_NumberOfEmployees. Text that
                        // does not parse as a long is wiped; for example "1 2" fails and becomes
                        // empty. Empty text is left alone.
                        if (this.dgSubQuestion.CurrentCell != null && this.dgSubQuestion.CurrentCell.Tag != null && this.dgSubQuestion.CurrentCell.Tag.ToString().Equals("sg-dei_NumberOfEmployees"))
                        {
                            if (long.TryParse(txtValue.Text, out val) == false && !string.IsNullOrEmpty(txtValue.Text))
                            {
                                txtValue.Text = string.Empty;
                            }
                            else if (txtValue.Text.IndexOf(" ") >= 0)
                            {
                                txtValue.Text = txtValue.Text.Trim().ToUpper();
                                // Setting Text moves the caret to the start; selecting zero
                                // characters at the end puts it back after the last character so
                                // typing can continue.
                                txtValue.Select(txtValue.Text.Length, 0);
                            }
                        }
                    }

                    if (dataGridViewTextBoxEditingControl != null)
                    {
                        // Builds cell event arguments from the editing grid's current cell so
                        // ChangeTaxonomy runs on every keystroke as if that cell's edit had ended.
                        DataGridViewCellEventArgs cellEventArgs = new DataGridViewCellEventArgs(dataGridViewTextBoxEditingControl.EditingControlDataGridView.CurrentCell.ColumnIndex, dataGridViewTextBoxEditingControl.EditingControlDataGridView.CurrentCell.RowIndex);
                        this.ChangeTaxonomy(dataGridViewTextBoxEditingControl.EditingControlDataGridView, cellEventArgs);
                    }

                    if (dataGridViewTextBoxEditingControl != null && dataGridViewTextBoxEditingControl.EditingControlDataGridView.Name.Equals(this.dgSubQuestion.Name))
                    {
                        // Called with true on each keystroke for the grid being edited; the
                        // Proceed handler calls it with false and lets its result decide whether
                        // saving goes ahead.
                        ActionScopingQuestion.GetInstance().IsSpecialCharactersExist(this.dgSubQuestion, true);
                    }
                    else if (dataGridViewTextBoxEditingControl != null && dataGridViewTextBoxEditingControl.EditingControlDataGridView.Name.Equals(this.dgMainQuestion.Name))
                    {
                        ActionScopingQuestion.GetInstance().IsSpecialCharactersExist(this.dgMainQuestion, true);
                    }
                }
                // Entity-number check: needs at least 10 characters of text, and a main-grid
                // current cell tagged sg-dei_UniqueEntityNumber. The tag is read from the main
                // grid no matter which grid sent the key.
                if (txtValue != null && txtValue.Text != null && txtValue.Text.Length >= 10 && (this.dgMainQuestion.CurrentCell != null && !string.IsNullOrEmpty(Convert.ToString(this.dgMainQuestion.CurrentCell.Tag)) && Convert.ToString(this.dgMainQuestion.CurrentCell.Tag).Equals("sg-dei_UniqueEntityNumber")))
                {
                    bool result = true;

                    // For the key value 113 the check is skipped and result stays true, so the
                    // text is only uppercased.
                    if (e.KeyValue != 113)
                    {
                        result = ActionScopingQuestion.GetInstance().IsUENvalid(txtValue.Text, this.dgMainQuestion);
                    }

                    // An invalid number moves focus from the editing control to the main grid; a
                    // valid one is stored in upper case.
                    if (result == false)
                    {
                        this.dgMainQuestion.Focus();
                    }
                    else
                    {
                        txtValue.Text = txtValue.Text.ToUpper();
                    }
                }
                if (!string.IsNullOrEmpty(txtValue.Text))
                {
                    // Removes newline, carriage return, tab and bell characters, so text pasted
                    // from several lines ends up on one line; for example "ab\r\ncd" becomes
                    // "abcd".
                    txtValue.Text = txtValue.Text.Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty).Replace("\a", string.Empty);
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }
        #region Global Methods

        #region Events
        /// <summary>
        /// Handles the SelectionChangeCommitted event of the cb control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Runs when the user commits a combo choice in either grid. It clears the other grid's
            // current cell and runs the cross-grid validation with the chosen text, then applies
            // ChangeTaxonomy for the edited cell. It also clears the row's error mark and, for the
            // accounting-standard question, shows the extra help for the chosen item.
            try
            {
                ComboBox cb = sender as ComboBox;

                if (cb != null && cb.Text != null)
                {
                    // MaxDropDownItems limits the list to eight visible items when it is next
                    // opened.
                    cb.MaxDropDownItems = 8;
                }
                DataGridViewComboBoxEditingControl dataGridViewComboBoxEditingControl = cb as DataGridViewComboBoxEditingControl;

                DataGridViewCellEventArgs cellEventArgs = new DataGridViewCellEventArgs(dataGridViewComboBoxEditingControl.EditingControlDataGridView.CurrentCell.ColumnIndex, dataGridViewComboBoxEditingControl.EditingControlDataGridView.CurrentCell.RowIndex);

                // Both branches call the same validation; they differ only in which grid loses its
                // current cell, always the grid that did not raise the event.
                if (dataGridViewComboBoxEditingControl != null && dataGridViewComboBoxEditingControl.EditingControlDataGridView.Name.Equals(this.dgSubQuestion.Name))
                {
                    this.dgMainQuestion.CurrentCell = null;
                    ActionScopingQuestion.GetInstance().ValidateOnCellChange(this.dgMainQuestion, this.dgSubQuestion, cb.Text);
                }
                else
                {
                    this.dgSubQuestion.CurrentCell = null;
                    ActionScopingQuestion.GetInstance().ValidateOnCellChange(this.dgMainQuestion, this.dgSubQuestion, cb.Text);
                }

                this.ChangeTaxonomy(dataGridViewComboBoxEditingControl.EditingControlDataGridView, cellEventArgs);

                // Once the Values cell holds a value, its error mark from an earlier validation is
                // cleared.
                if (!string.IsNullOrEmpty(Convert.ToString(dataGridViewComboBoxEditingControl.EditingControlDataGridView.Rows[dataGridViewComboBoxEditingControl.EditingControlDataGridView.CurrentCell.RowIndex].Cells["Values"].Value)))
                {
                    dataGridViewComboBoxEditingControl.EditingControlDataGridView.Rows[dataGridViewComboBoxEditingControl.EditingControlDataGridView.CurrentCell.RowIndex].Cells["Values"].ErrorText = string.Empty;
                }

                // Accounting-standard question only. The help key is the Values cell tag joined to
                // the chosen item with "_"; choosing "X" gives
                // "sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements_X". The combo
                // text is emptied after it is read.
                if (Convert.ToString(dataGridViewComboBoxEditingControl.EditingControlDataGridView.CurrentCell.Tag).ToLower().Equals(@"sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements".ToLower()))
                {
                    if (dataGridViewComboBoxEditingControl.EditingControlDataGridView["Values", dataGridViewComboBoxEditingControl.EditingControlDataGridView.CurrentCell.RowIndex].Tag != null)
                    {
                        string value = Convert.ToString(dataGridViewComboBoxEditingControl.EditingControlDataGridView["Values", dataGridViewComboBoxEditingControl.EditingControlDataGridView.CurrentCell.RowIndex].Tag);

                        if (dataGridViewComboBoxEditingControl.EditingControlDataGridView.CurrentCell.GetType().Equals(typeof(DataGridViewComboBoxCell)) && dataGridViewComboBoxEditingControl.EditingControlDataGridView.EditingControl != null)
                        {
                            if (!dataGridViewComboBoxEditingControl.EditingControlDataGridView.CurrentCell.GetType().Equals(typeof(DataGridViewTextBoxCell)))
                            {
                                ComboBox sendertxtbox = dataGridViewComboBoxEditingControl.EditingControlDataGridView.EditingControl as ComboBox;

                                if (sendertxtbox != null)
                                {
                                    value = value + "_" + sendertxtbox.Text;
                                    sendertxtbox.Text = string.Empty;
                                }
                            }
                        }

                        // Help text is shown twice: first as a message box, then in the tooltip
                        // form. The tooltip is placed at the cursor's X position and at the screen
                        // Y of the main grid's current cell.
                        TagHelp tagHelp = ActionScopingIconHelp.GetInstance().GetInfoForTagsAdditional(value, dataGridViewComboBoxEditingControl.EditingControlDataGridView);
                        if (tagHelp != null && !string.IsNullOrEmpty(tagHelp.Info))
                        {
                            MsgBox.Show(tagHelp.Info, MessageBoxIcon.Information);
                            FrmToolTipInfo _frmToolTipInfo = FrmToolTipInfo.GetInstance();
                            _frmToolTipInfo.LoadTooltipTextAndShow(tagHelp, Cursor.Position.X, this.dgMainQuestion.PointToScreen(this.dgMainQuestion.GetCellDisplayRectangle(this.dgMainQuestion.CurrentCell.ColumnIndex, this.dgMainQuestion.CurrentCell.RowIndex, false).Location).Y, dataGridViewComboBoxEditingControl.EditingControlDataGridView, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }
        /// <summary>
        /// Changes the taxonomy.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void ChangeTaxonomy(object sender, DataGridViewCellEventArgs e)
        {
            // Reacts only to column index 2 and has two jobs. First, it fills the matching end
            // date from a current or prior start date. Second, it recomputes the selected taxonomy
            // when one of five scoping questions changes.
            try
            {
                if (e.ColumnIndex == 2)
                {
                    Question question = (sender as DataGridView).Rows[e.RowIndex].Tag as Question;

                    if ((sender as DataGridView).Rows[e.RowIndex].Cells["Values"].Tag != null && (Convert.ToString((sender as DataGridView).Rows[e.RowIndex].Cells["Values"].Tag).ToLower().Equals(@"sg-dei_CurrentPeriodStartDate".ToLower()) || Convert.ToString((sender as DataGridView).Rows[e.RowIndex].Cells["Values"].Tag).ToLower().Equals(@"sg-dei_PriorPeriodStartDate".ToLower())) && !string.IsNullOrEmpty(Convert.ToString((sender as DataGridView).Rows[e.RowIndex].Cells["Values"].Value)) && (sender as DataGridView).CurrentCell.ColumnIndex == 2)
                    {
                        // The start date is parsed with the current culture. The end date is one
                        // year later minus one day: a start on the first of a month gives an end
                        // on the last day of the previous month, one year on. It is written in the
                        // configured dateFormat.
                        DateTime DT = DateTime.Parse(Convert.ToString((sender as DataGridView).Rows[e.RowIndex].Cells["Values"].Value));
                        DT = DT.AddYears(1);
                        DT = DT.AddDays(-1);

                        if (Convert.ToString((sender as DataGridView).Rows[e.RowIndex].Cells["Values"].Tag).ToLower().Equals(@"sg-dei_CurrentPeriodStartDate".ToLower()))
                        {
                            ActionScopingQuestion.GetInstance().SetDatagridTextCellValue("sg-dei_CurrentPeriodEndDate", sender as DataGridView, DT.ToString(ConfigurationSettings.AppSettings["dateFormat"]));
                        }
                        else if (Convert.ToString((sender as DataGridView).Rows[e.RowIndex].Cells["Values"].Tag).ToLower().Equals(@"sg-dei_PriorPeriodStartDate".ToLower()))
                        {
                            ActionScopingQuestion.GetInstance().SetDatagridTextCellValue("sg-dei_PriorPeriodEndDate", sender as DataGridView, DT.ToString(ConfigurationSettings.AppSettings["dateFormat"]));
                        }
                    }

                    // The recompute runs only while the last main-grid row's Values cell is still
                    // editable, and that cell is locked right afterwards. Later edits therefore
                    // skip the recompute until SetControlsOnEditMain unlocks the cell again, which
                    // happens only when that cell is a combo.
                    if (question != null && (question.ElementID.Equals("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements") || question.ElementID.Equals("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate") || question.ElementID.Equals("sg-dei_CurrentPeriodEndDate") || question.ElementID.Equals("sg-dei_CurrentPeriodStartDate") || question.ElementID.Equals("sg-dei_TypeOfCompanyDuringCurrentPeriod")) && dgMainQuestion["Values", dgMainQuestion.RowCount - 1].ReadOnly == false)
                    {
                        // The tag of the sg-dei_TaxonomyVersion row is passed to
                        // ComputeAndSetSelectedTaxonomy together with the grid that changed.
                        object tag = ActionScopingQuestion.GetInstance().GetDatagridRow("sg-dei_TaxonomyVersion", this.dgMainQuestion, true).Tag;
                        ActionScopingQuestion.GetInstance().ComputeAndSetSelectedTaxonomy(sender as DataGridView, null, tag, false);
                        this.dgMainQuestion["Values", this.dgMainQuestion.RowCount - 1].ReadOnly = true;
                    }
                }
            }
            catch
            {
                // Any failure in either job ends in a plain message box with this fixed text, not
                // the generic message used by the other handlers.
                MessageBox.Show("dgMainQuestion_CellEndEdit");
            }
        }
        /// <summary>
        /// Handles the MouseDown event of the dg control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void DataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking column index 2 makes that row's Values cell current and starts editing with
            // the text selected. A combo editor is opened with its text cleared, and a date cell
            // opens the date dialog. Clicking column index 0 shows the row's help tooltip. The
            // flag set here stops CellEnter, which fires on each CurrentCell change, from opening
            // the date dialog a second time.
            try
            {
                executingMouseDown = true;
                if (sender != null && sender as DataGridView != null)
                {
                    DataGridView.HitTestInfo info = (sender as DataGridView).HitTest(e.X, e.Y);

                    if (info.ColumnIndex > 0 && info.RowIndex >= 0 && info.ColumnIndex == 2)
                    {
                        (sender as DataGridView).CurrentCell = (sender as DataGridView)["Values", info.RowIndex];
                        (sender as DataGridView).CurrentCell.Selected = true;
                        (sender as DataGridView).BeginEdit(true);

                        if (sender != null && sender is DataGridView && (sender as DataGridView).IsCurrentCellInEditMode)
                        {
                            if ((sender as DataGridView).CurrentCell.GetType().Equals(typeof(DataGridViewComboBoxCell)) && (sender as DataGridView).EditingControl != null)
                            {
                                if (!(sender as DataGridView).CurrentCell.GetType().Equals(typeof(DataGridViewTextBoxCell)))
                                {
                                    ComboBox senderTxtBox = (sender as DataGridView).EditingControl as ComboBox;

                                    if (senderTxtBox != null)
                                    {
                                        // Opening the list and clearing the text makes the user
                                        // pick again instead of editing the shown value.
                                        senderTxtBox.DroppedDown = true;
                                        senderTxtBox.Text = string.Empty;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Edit mode did not start; if the grid still has a combo editing
                            // control, it is focused and opened the same way.
                            if ((sender as DataGridView).CurrentCell.GetType().Equals(typeof(DataGridViewComboBoxCell)))
                            {
                                if (!(sender as DataGridView).CurrentCell.GetType().Equals(typeof(DataGridViewTextBoxCell)))
                                {
                                    ComboBox senderTxtBox = (sender as DataGridView).EditingControl as ComboBox;

                                    if (senderTxtBox != null)
                                    {
                                        senderTxtBox.Select();
                                        senderTxtBox.DroppedDown = true;
                                        senderTxtBox.Text = string.Empty;
                                    }
                                }
                            }
                        }

                        // Calls the value-changed handler directly, even though nothing changed,
                        // so the error mark is cleared and the date and company-name rules run on
                        // every click.
                        this.dgQuestion_CellValueChanged(sender, new DataGridViewCellEventArgs((sender as DataGridView).CurrentCell.ColumnIndex, (sender as DataGridView).CurrentCell.RowIndex));

                        // The four period-date cells are made read-only, so their values come only
                        // from the AddDatetime dialog, which receives the cell and its current
                        // text. The dialog is skipped for disabled questions or a disabled grid.
                        if ((sender as DataGridView).CurrentCell != null && (Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_CurrentPeriodEndDate".ToLower()) || Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_CurrentPeriodStartDate".ToLower()) || Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_PriorPeriodEndDate".ToLower()) || Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_PriorPeriodStartDate".ToLower())) == true)
                        {
                            Question question = (sender as DataGridView).Rows[(sender as DataGridView).CurrentCell.RowIndex].Tag as Question;

                            (sender as DataGridView).CurrentCell.ReadOnly = true;

                            if (question.IsDisabled == false && (sender as DataGridView).Enabled == true)
                            {
                                AddDatetime _addDatetime = new AddDatetime((sender as DataGridView).CurrentCell, Convert.ToString((sender as DataGridView).CurrentCell.Value));
                                _addDatetime.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        // Clicks outside column index 2 lock a current cell in column index 1, so
                        // that column cannot be typed into.
                        if ((sender as DataGridView).CurrentCell != null && (sender as DataGridView).CurrentCell.ColumnIndex == 1)
                        {
                            (sender as DataGridView).CurrentCell.ReadOnly = true;
                        }
                    }

                    // Moves the current cell to the exact clicked cell; the help step below relies
                    // on this to detect a click on column index 0.
                    if (info.RowIndex >= 0 && info.ColumnIndex >= 0)
                    {
                        (sender as DataGridView).CurrentCell = (sender as DataGridView)[info.ColumnIndex, info.RowIndex];
                    }

                    if (info.RowIndex >= 0 && info.ColumnIndex >= 0 && (sender as DataGridView).CurrentCell != null && (sender as DataGridView).CurrentCell.ColumnIndex == 0)
                    {
                        // Help is looked up by the row's Values cell tag, and the tooltip is
                        // placed at the click's X and the grid's top plus the click's Y.
                        if ((sender as DataGridView)["Values", (sender as DataGridView).CurrentCell.RowIndex].Tag != null)
                        {
                            string value = Convert.ToString((sender as DataGridView)["Values", (sender as DataGridView).CurrentCell.RowIndex].Tag);

                            TagHelp tagHelp = ActionScopingIconHelp.GetInstance().GetInfoForTags(value, sender as DataGridView);

                            FrmToolTipInfo _frmToolTipInfo = FrmToolTipInfo.GetInstance();
                            _frmToolTipInfo.LoadTooltipTextAndShow(tagHelp, e.X, (sender as DataGridView).Location.Y + e.Y, sender as DataGridView, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }

            // Cleared after the catch so it is reset even when an error was reported; CellEnter
            // also clears it after the first cell entry it sees.
            executingMouseDown = false;
        }

        #endregion

        #region Private Methods
        #region Events

        /// <summary>
        /// Handles the Click event of the btnMainSubmit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public void btnMainSubmit_Click(object sender, EventArgs e)
        {
            // The button text acts as the mode: "Next" validates and commits the main grid, and
            // any other text, "Edit" after a commit, returns to editing the main grid. A Next that
            // fails ValidateMainClick also falls through to the edit branch. A call with e null,
            // meaning from code, skips the taxonomy confirmation and asks the loader for its other
            // mode.
            try
            {
                // While the switch-validation flow is not continuing, the user must confirm in the
                // switch-view window before anything else happens.
                if (SwitchValidationUserControl.IsSwitchValidationContinue == false && !SwitchValidationUserControl.ToContinueFromSwitchViewValidationWindow())
                {
                    return;
                }
                try
                {
                    // Errors from activating the workbook are ignored so the scoping flow
                    // continues either way.
                    CommonData._WORKBOOK.Activate();
                }
                catch
                {
                }
                try
                {
                    if ((sender as Button).Text.Equals("Next") && ActionScopingQuestion.GetInstance().ValidateMainClick(this.dgMainQuestion, this.dgSubQuestion))
                    {
                        if (ActionScopingQuestion.GetInstance().MainPanelValidation(this.dgMainQuestion))
                        {
                            // The taxonomy-version cell is enabled before the taxonomy is computed
                            // from its tag, so that cell can take the computed value.
                            ActionScopingQuestion.GetInstance().EnableCell("sg-dei_TaxonomyVersion", this.dgMainQuestion);
                            object tag = ActionScopingQuestion.GetInstance().GetDatagridRow("sg-dei_TaxonomyVersion", this.dgMainQuestion, true).Tag;
                            ActionScopingQuestion.GetInstance().ComputeAndSetSelectedTaxonomy(this.dgMainQuestion, null, tag, true);
                            // Short-circuits on e == null, so calls from code never show the
                            // confirmation.
                            bool resultYes = (e == null) || this.WarningMessageToLoad(this.dgMainQuestion) == DialogResult.Yes;
                            if (resultYes == true)
                            {
                                // The sub grid stays hidden until loading finishes; the timer tick
                                // or the same-taxonomy branch below shows it again.
                                this.dgSubQuestion.Visible = false;
                                ActionScopingQuestion.GetInstance().MapTagAndValues(this.dgMainQuestion);
                                ActionScopingQuestion.GetInstance().SetSelectedTaxonomyDetails(this.dgMainQuestion);
                                this.SetControlsOnSubmitMain();

                                // A new or first taxonomy path is remembered and loaded in the
                                // background, with the loader panel and polling timer. The same
                                // path as last time takes the synchronous reload below. For
                                // example, pressing Next twice on the same taxonomy runs the
                                // background load only the first time.
                                if (string.IsNullOrEmpty(SelectedTaxonomyMainDG) || !SelectedTaxonomyMainDG.Equals(DataStructure.TaxonomySelectedFilePath))
                                {
                                    SelectedTaxonomyMainDG = DataStructure.TaxonomySelectedFilePath;
                                    if (e == null)
                                    {
                                        ActionScopingQuestion.GetInstance().LoadTaxonomyProcess(this.dgMainQuestion, this.dgSubQuestion, true);
                                    }
                                    else
                                    {
                                        ActionScopingQuestion.GetInstance().LoadTaxonomyProcess(this.dgMainQuestion, this.dgSubQuestion, false);
                                    }

                                    this.TaxonomyImageLoaderUI();
                                }
                                else
                                {
                                    // Reached only when the remembered path equals the selected
                                    // one.
                                    if (DataStructure.TaxonomySelectedFilePath.Equals(SelectedTaxonomyMainDG))
                                    {
                                        this.progressBarTaxonomyLoading.Visible = true;
                                        this.pnlImageLoader.Visible = true;

                                        // The Download folder is passed to the loader as its cache
                                        // folder.
                                        string downloadDirPath = CommonData.GetPath(@"Download"); // For cache

                                        string taxonomyTableXMLPath = CommonUtil.GetApplicationStartupPath() + DataStructure.TaxonomyTableXMLPathObject.TaxonomyPath;

                                        TaxonomyLoading taxonomyLoading = new TaxonomyLoading(downloadDirPath, null, null);

                                        // Loads synchronously on the UI thread from the table XML
                                        // path under the application folder. The Proceed handler
                                        // later loads DataStructure.TaxonomySelectedFilePath with
                                        // a different last flag.
                                        taxonomyLoading.LoadEntireTaxonomy(taxonomyTableXMLPath, true, true, true);
                                        // After the reload, the sub grid is refilled from the
                                        // saved question objects and the main grid's values are
                                        // copied back into the scoping objects. The post-selection
                                        // validations then run and Proceed is enabled.
                                        ActionScopingQuestion.GetInstance().LoadDatagridFromSavedQuestionObjects(dgSubQuestion);
                                        ActionScopingQuestion.GetInstance().SetAllScopingObjectFromDatagridValues(dgMainQuestion);
                                        ActionScopingQuestion.GetInstance().AfterEntryPointSelectValidations(this.dgMainQuestion, this.dgSubQuestion);
                                        ActionScopingQuestion.GetInstance().ValidateAfterMainClick(this.dgMainQuestion, this.dgSubQuestion, false);
                                        ActionScopingIconHelp.GetInstance().LoadScopingIconHelp(this.dgSubQuestion);
                                        btnSubMainSubmit.Enabled = true;

                                        this.pnlImageLoader.Visible = false;
                                        this.dgSubQuestion.Visible = true;
                                    }
                                }
                            }
                            else
                            {
                                // Declined confirmation: the flag is set first so the CellEnter
                                // caused by focusing the main grid does not open the date dialog.
                                this.executingMouseDown = true;
                                this.dgMainQuestion.Focus();
                            }

                            ActionScopingIconHelp.GetInstance().LoadScopingIconHelp(this.dgSubQuestion);
                        }
                        else
                        {
                            // MainPanelValidation failed, so the main grid is unlocked again and
                            // the form is shown.
                            this.SetControlsOnEditMain();
                            this.Show();
                        }

                        this.dgSubQuestion.ColumnHeadersVisible = false;
                        this.dgMainQuestion.ColumnHeadersVisible = false;
                    }
                    else
                    {
                        // Edit mode: the sub grid's current answers are mapped back to their tags
                        // before the sub grid is locked, so returning to it keeps what was typed.
                        ActionScopingQuestion.GetInstance().MapTagAndValues(this.dgSubQuestion);
                        this.SetControlsOnEditMain();
                    }
                }
                catch
                {
                    // Any failure in the flow above leaves the sub grid visible, since it may have
                    // been hidden at the start; execution then continues to the refresh step.
                    this.dgSubQuestion.Visible = true;
                }

                #region This is a dummy to refresh the DG and work on UI form first time edit.

                // Forces the sub grid to lay itself out again: switching scroll bars off and on
                // and widening then narrowing the FilingInformation column by 50 pixels. The width
                // ends where it began, for example 600 to 650 to 600. It runs only for an editable
                // grid with rows and leaves both scroll bars switched on.
                try
                {
                    if (this.dgSubQuestion.Rows.Count > 0 && !this.dgSubQuestion.ReadOnly)
                    {
                        this.dgSubQuestion.ScrollBars = ScrollBars.None;
                        this.dgSubQuestion.ScrollBars = ScrollBars.Both;

                        DataGridViewColumn dataGridViewColumn = this.dgSubQuestion.Columns["FilingInformation"];
                        dataGridViewColumn.Width = dataGridViewColumn.Width + 50;

                        DataGridViewColumn dataGridViewColumn2 = this.dgSubQuestion.Columns["FilingInformation"];
                        dataGridViewColumn2.Width = dataGridViewColumn2.Width - 50;
                    }
                }
                catch
                {
                }

                #endregion

                // Same flag-then-focus order as above, so returning focus to the main grid never
                // opens the date dialog.
                this.executingMouseDown = true;
                this.dgMainQuestion.Focus();
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Warnings the message to load.
        /// </summary>
        /// <param name="dgMainQuestion">The dg main question.</param>
        /// <returns></returns>
        private DialogResult WarningMessageToLoad(DataGridView dgMainQuestion)
        {
            // When the taxonomy-version row exists and its Values cell is not a combo, there is no
            // choice to confirm and Yes is returned. Otherwise, including when the row is missing,
            // the user is asked with the selected version text in BP02_01_EM22. An empty formatted
            // message counts as No.
            DataGridViewRow selectedValues = ActionScopingQuestion.GetInstance().GetDatagridRow("sg-dei_TaxonomyVersion", dgMainQuestion, true);

            if (selectedValues != null && selectedValues.Cells["Values"].GetType().Equals(typeof(DataGridViewComboBoxCell)) == false)
            {
                return DialogResult.Yes;
            }
            else
            {
                string newSelectedValue = ActionScopingQuestion.GetInstance().GetDatagridRowCellText("sg-dei_TaxonomyVersion", dgMainQuestion);

                string message = string.Format(MessageResource.BP02_01_EM22, newSelectedValue);
                if (!string.IsNullOrEmpty(message))
                {
                    return MsgBox.Show(message, MessageBoxIcon.Question);
                }
                else
                {
                    return DialogResult.No;
                }
            }
        }

        /// <summary>
        /// Sets the controls on submit main.
        /// </summary>
        public void SetControlsOnSubmitMain()
        {
            // Switches to the sub-grid stage. Proceed stays disabled until loading finishes, the
            // main grid and all its cells are locked, and the sub grid is enabled. The button text
            // becomes "Edit", which routes the next click to the edit branch of
            // btnMainSubmit_Click.
            this.btnSubMainSubmit.Enabled = false;
            // The main grid's current cell is cleared before its cells are disabled, so no cell
            // stays in an edit state on a disabled grid.
            this.dgMainQuestion.CurrentCell = null;
            this.btnMainSubmit.Text = "Edit";

            ActionScopingQuestion.GetInstance().DisableAllCells(this.dgMainQuestion);

            if (this.dgSubQuestion.RowCount > 0)
            {
                ActionScopingQuestion.GetInstance().EnableAllCells(this.dgSubQuestion);
            }
            this.dgSubQuestion.Enabled = true;
            this.dgMainQuestion.Enabled = false;
            this.btnSubMainSubmit.Visible = true;
        }

        /// <summary>
        /// Sets the controls on edit main.
        /// </summary>
        internal void SetControlsOnEditMain()
        {
            // Reverse of SetControlsOnSubmitMain: the sub grid is locked and the main grid
            // unlocked, and the button text goes back to "Next".
            this.dgSubQuestion.CurrentCell = null;
            this.btnSubMainSubmit.Enabled = false;
            this.dgSubQuestion.Enabled = false;
            this.dgMainQuestion.Enabled = true;
            this.btnMainSubmit.Text = "Next";

            if (this.dgSubQuestion != null)
            {
                ActionScopingQuestion.GetInstance().DisableAllCells(this.dgSubQuestion);
            }

            if (this.dgMainQuestion != null)
            {
                ActionScopingQuestion.GetInstance().EnableAllCells(this.dgMainQuestion);
            }

            // After all main-grid cells are unlocked, the last row is locked again: its
            // FilingInformation cell always, and its Values cell unless it is a combo.
            // ChangeTaxonomy's recompute then runs only when that last cell is a combo.
            if (this.dgMainQuestion != null && this.dgMainQuestion.Rows.Count > 0)
            {
                this.dgMainQuestion["FilingInformation", this.dgMainQuestion.RowCount - 1].ReadOnly = true;
                if (this.dgMainQuestion["Values", this.dgMainQuestion.RowCount - 1].GetType().Equals(typeof(DataGridViewComboBoxCell)) == false)
                {
                    this.dgMainQuestion["Values", this.dgMainQuestion.RowCount - 1].ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Taxonomies the image loader UI.
        /// </summary>
        public void TaxonomyImageLoaderUI()
        {
            //Enable the progress bar
            this.btnMainSubmit.Enabled = false;
            // The Next/Edit button stays disabled until the timer sees loading finish, so the main
            // grid cannot be reopened during a load.
            this.pnlImageLoader.Visible = true;
            this.progressBarTaxonomyLoading.Value = 1;
            this.progressBarTaxonomyLoading.Step = 1;
            this.progressBarTaxonomyLoading.Style = ProgressBarStyle.Marquee;
            this.progressBarTaxonomyLoading.MarqueeAnimationSpeed = 5;
            this.progressBarTaxonomyLoading.Show();
            this.lblImageLoader.Text = "Taxonomy loading... Please wait.";

            // A new Windows Forms timer is created for each call; its Tick runs on the UI thread
            // and keeps polling until loading is reported finished.
            System.Windows.Forms.Timer timerLoadTaxonomy = new System.Windows.Forms.Timer();
            timerLoadTaxonomy.Interval = 1;
            timerLoadTaxonomy.Tick += new EventHandler(this.timerLoadTaxonomy_Tick);
            timerLoadTaxonomy.Start();
        }

        private void timerLoadTaxonomy_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer detaches its own handler and stops once IsTaxonomyLoadingProcessActive
                // returns true, so the block below runs once per load.
                // FrmScopingQuestion_FormClosing uses the same call and cancels closing while it
                // returns false.
                if (ActionScopingQuestion.GetInstance().IsTaxonomyLoadingProcessActive())
                {
                    System.Windows.Forms.Timer senderTimer = sender as System.Windows.Forms.Timer;
                    senderTimer.Tick -= new EventHandler(this.timerLoadTaxonomy_Tick);
                    senderTimer.Stop();
                    senderTimer = null;

                    // The sub grid is refreshed, shown, enabled and made editable, and both
                    // buttons are enabled again. ReadOnly must be false before the refresh step
                    // below, which checks it.
                    this.dgSubQuestion.Update();
                    this.dgSubQuestion.RefreshEdit();
                    this.dgSubQuestion.Refresh();
                    this.pnlImageLoader.Visible = false;
                    this.dgSubQuestion.Visible = true;
                    this.dgSubQuestion.Enabled = true;
                    this.btnMainSubmit.Enabled = true;
                    this.btnSubMainSubmit.Enabled = true;
                    this.dgSubQuestion.ColumnHeadersVisible = false;
                    this.dgSubQuestion.ReadOnly = false;
                    this.dgSubQuestion.Visible = true;

                    ActionScopingIconHelp.GetInstance().LoadScopingIconHelp(this.dgSubQuestion);

                    #region This is a dummy to refresh the DG and work on UI form first time edit.
                    try
                    {
                        if (this.dgSubQuestion.Rows.Count > 0 && !this.dgSubQuestion.ReadOnly)
                        {
                            this.dgSubQuestion.ScrollBars = ScrollBars.None;
                            this.dgSubQuestion.ScrollBars = ScrollBars.Both;

                            DataGridViewColumn dataGridViewColumn = this.dgSubQuestion.Columns["FilingInformation"];
                            dataGridViewColumn.Width = dataGridViewColumn.Width + 50;

                            DataGridViewColumn dataGridViewColumn2 = this.dgSubQuestion.Columns["FilingInformation"];
                            dataGridViewColumn2.Width = dataGridViewColumn2.Width - 50;
                        }
                    }
                    catch
                    {
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // A failure while polling reports the generic message and closes the form;
                // FrmScopingQuestion_FormClosing can still cancel that close.
                MsgBox.Show(MessageResource.GEN_02, ex);
                this.Close();
            }
        }

        /// <summary>
        /// Gets the currency description ID.
        /// </summary>
        /// <returns></returns>
        public string GetCurrencyDescriptionID()
        {
            // Returns an empty string when the sub grid has no rows; otherwise the value of the
            // sg-dei_DescriptionOfPresentationCurrency row.
            string selectedCurrency = string.Empty;

            if (this.dgSubQuestion.Rows != null && this.dgSubQuestion.Rows.Count > 0)
            {
                selectedCurrency = ActionScopingQuestion.GetInstance().GetDatagridRowCellValue("sg-dei_DescriptionOfPresentationCurrency", this.dgSubQuestion);
            }

            return selectedCurrency;
        }

        /// <summary>
        /// Event_s the main submit_ click.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public void btnSubMainSubmit_Click(object sender, EventArgs e)
        {
            // Proceed runs in this order: validation, the toolbox command, the special-character
            // check, and a snapshot of the current DTS. Then come the taxonomy load, the date
            // check and, when saved data exists, the retain steps. Last come saving to the sheet,
            // closing the form, the package startup, importing retained data and clearing the
            // previous-state fields. Each early return puts the form back on screen and, where the
            // snapshot is still readable, restores the DTS it held before.
            try
            {
                try
                {
                    CommonData._WORKBOOK.Activate();
                }
                catch
                {
                }
                // Both validations must pass; otherwise the else branch only shows the form again.
                if (ActionScopingQuestion.GetInstance().ValidateFillingInfoExtendedLink(this.dgMainQuestion, this.dgSubQuestion) && ActionScopingQuestion.GetInstance().ValidateOnProceedClick(this.dgMainQuestion, this.dgSubQuestion, false))
                {
                    StandardToolBox toolBoxObj = StandardToolBox.GetStandardToolbox();

                    // While the switch-validation flow is not continuing, the XbrlToolBox command
                    // must succeed before anything changes.
                    if (SwitchValidationUserControl.IsSwitchValidationContinue == false && toolBoxObj.ExecuteCommand("XbrlToolBox") == false)
                    {
                        return;
                    }

                    // Only a false result allows proceeding; when special characters are found
                    // nothing further happens and the form stays as it is.
                    if (ActionScopingQuestion.GetInstance().IsSpecialCharactersExist(this.dgSubQuestion, false) == false)
                    {
                        if (this.Visible)
                        {
                            this.Hide();
                        }

                        Startup.IssAppRun = true;
                        ActionScopingQuestion.GetInstance().SetSelectedTaxonomyDetails(this.dgMainQuestion);
                        // Serialises the current DTS into memory before the taxonomy load below,
                        // so the failure paths can put back the DTS held before that load. With no
                        // DTS loaded the stream stays null and nothing can be restored.
                        MemoryStream memorystream = null;
                        if (TaxonomyManaging._DTS != null)
                        {
                            memorystream = new MemoryStream();
                            BinaryFormatter formatter = new BinaryFormatter();
                            formatter.Serialize(memorystream, TaxonomyManaging._DTS);
                        }

                        string downloadDirPath = CommonData.GetPath(@"Download"); // For cache
                        TaxonomyLoading taxonomyLoading = new TaxonomyLoading(downloadDirPath, null, null);
                        // Loads the selected taxonomy file, using the Download folder as the
                        // cache.
                        taxonomyLoading.LoadEntireTaxonomy(DataStructure.TaxonomySelectedFilePath, true, true, false);

                        // Invalid period dates: the form is shown again, the DTS is restored from
                        // the snapshot and the stream is released before returning.
                        if (!CheckStartEndDates())
                        {
                            this.Show();
                            if (memorystream != null && memorystream.CanRead)
                            {
                                memorystream.Seek(0, SeekOrigin.Begin);
                                BinaryFormatter formatter2 = new BinaryFormatter();
                                TaxonomyManaging._DTS = formatter2.Deserialize(memorystream) as DTS;
                                memorystream.Close();
                                memorystream.Dispose();
                            }
                            return;
                        }
                        bool hasTxChanged = false;
                        bool hasNatureChanged = false;
                        // The period dates before the startup are captured here, because the
                        // retained-data import and EditXbrlData.oldDate need the old periods to
                        // map data onto the new ones.
                        GroupDate oldGroup = new GroupDate();
                        oldGroup.CurrentStartDate = GetPlaceholderValue.GlobalCurrentStartDate();
                        oldGroup.CurrentEndDate = GetPlaceholderValue.GlobalCurrentEndDate();
                        oldGroup.PreviousStartDate = GetPlaceholderValue.GlobalPreviousStartDate();
                        oldGroup.PreviousEndDate = GetPlaceholderValue.GlobalPreviousEndDate();
                        bool isNewSheetCreated = false;
                        List<string> sheetsToRemove = new List<string>();
                        List<string> actualSheetsToDelete = new List<string>();
                        // Retain and switch handling runs only when scoping data was saved before;
                        // a first-time scoping skips it.
                        if (ActionScopingQuestion.GetInstance().IsScopingSavedDataExist())
                        {
                            if (this.CallRetainData(ref hasTxChanged, ref hasNatureChanged, ref sheetsToRemove, ref actualSheetsToDelete, ref memorystream) == false)
                            {
                                // Without switch errors the DTS is restored from the snapshot. If
                                // CallRetainData already restored and closed the stream, CanRead
                                // is false and this step is skipped. With switch errors the form
                                // is shown behind other windows. The error list is then cleared in
                                // both cases.
                                if (EditXbrlData._GenerateInstanceSwitchErrors == null)
                                {
                                    this.Show();
                                    if (memorystream != null && memorystream.CanRead)
                                    {
                                        memorystream.Seek(0, SeekOrigin.Begin);
                                        BinaryFormatter formatter2 = new BinaryFormatter();
                                        TaxonomyManaging._DTS = formatter2.Deserialize(memorystream) as DTS;
                                        memorystream.Close();
                                        memorystream.Dispose();
                                    }
                                }
                                else
                                {
                                    this.Show();
                                    this.SendToBack();
                                }
                                EditXbrlData._GenerateInstanceSwitchErrors = null;
                                return;
                            }
                        }

                        // A taxonomy change, or a scoping opened for editing, marks the data as
                        // taxonomy-changed. A statement change counts only without a taxonomy
                        // change; for example, two deleted sheets with the same taxonomy give
                        // EditDataTxChange false and EditDataStChange true.
                        EditXbrlData.EditDataTxChange = hasTxChanged;

                        if (EditXbrlData.ScopingOpenedOnEdit)
                        {
                            EditXbrlData.EditDataTxChange = true;
                        }
                        EditXbrlData.EditDataStChange = actualSheetsToDelete.Count > 0;
                        if (EditXbrlData.EditDataTxChange)
                        {
                            EditXbrlData.EditDataStChange = false;
                        }
                        // Sub-grid answers are mapped to their tags before both grids are saved to
                        // the sheet, so the saved data includes the latest edits.
                        ActionScopingQuestion.GetInstance().MapTagAndValues(this.dgSubQuestion);
                        ActionScopingQuestion.GetInstance().SaveScopingQuestionToSheet(this.dgMainQuestion, this.dgSubQuestion);
                        this.DialogResult = DialogResult.OK;

                        // Close goes through FrmScopingQuestion_FormClosing and then the Dispose
                        // override, so the form is hidden rather than destroyed.
                        if (!this.IsDisposed)
                        {
                            this.Close();
                        }

                        // The sheet count is read before the FilingInformation sheet is deleted
                        // below.
                        if (CommonData._WORKBOOK.Sheets.Count == 6)
                        {
                            isNewSheetCreated = true;
                        }

                        CommonUtilExcel.DeleteSheet("FilingInformation");
                        // Starts a fresh list, then adds each extended link returned by
                        // SetMinimumViewExtendedLinks once; for example, A, A, B becomes A, B.
                        SelectSheetCntrl._RoleUrisToDelete = new List<string>();

                        #region To remove minimum view extended links

                        ActionScopingQuestion.GetInstance().SetMinimumViewExtendedLinks(this.dgSubQuestion, this.dgMainQuestion, ref sheetsToRemove);

                        if (sheetsToRemove != null && sheetsToRemove.Count > 0)
                        {
                            foreach (string eLink in sheetsToRemove)
                            {
                                if (!SelectSheetCntrl._RoleUrisToDelete.Contains(eLink))
                                {
                                    SelectSheetCntrl._RoleUrisToDelete.Add(eLink);
                                }
                            }
                        }

                        #endregion

                        // The old period dates are stored before DoPackageStartup runs, and the
                        // instance data is cleared after it.
                        Startup startup = new Startup();
                        startup.LookupActionForStartup(true);

                        EditXbrlData.oldDate = oldGroup;
                        startup.DoPackageStartup();
                        EditXbrlData.InstancePath = false;
                        EditXbrlData.InsData = null;
                        GenDataInstance.lytElrProperties = null;

                        // A nature change clears the statement-change flag set earlier.
                        if (hasNatureChanged)
                        {
                            EditXbrlData.EditDataStChange = false;
                        }

                        CommonData.SetFillingInfoSheet();
                        this.btnSubMainSubmit.Enabled = true;

                        if (ActionScopingQuestion.GetInstance().IsScopingSavedDataExist())
                        {
                            // Retained data is imported only after a taxonomy, nature or statement
                            // change. The new period dates are read after the startup so the
                            // import can map old periods to new ones. The data comes from the
                            // retain zip in the temporary retain folder.
                            if (hasTxChanged || hasNatureChanged || actualSheetsToDelete.Count > 0)
                            {
                                GroupDate newGroup = new GroupDate();
                                newGroup.CurrentStartDate = GetPlaceholderValue.GlobalCurrentStartDate();
                                newGroup.CurrentEndDate = GetPlaceholderValue.GlobalCurrentEndDate();
                                newGroup.PreviousStartDate = GetPlaceholderValue.GlobalPreviousStartDate();
                                newGroup.PreviousEndDate = GetPlaceholderValue.GlobalPreviousEndDate();

                                CommonData.LoadOptimizedSettings();

                                PriorYearData priorYearData = new PriorYearData();
                                priorYearData.ImportDataFromZip(PriorYearData._NewSheets, TempFolderPath.GetTempRetainFolderPath() + "braroMex_Retain.zip", false, hasTxChanged, oldGroup, newGroup, false);
                                (CommonData._WORKBOOK.Worksheets["Content Page"] as Microsoft.Office.Interop.Excel.Worksheet).Select();
                                TempFolderPath.ResetTempRetainFolderPath();

                                CommonData.RestoreSettings();

                                EditXbrlData.EditDataTxChange = false;
                            }
                            // Settings are switched to their optimised form with
                            // ApplyLoadRestoreSettings set only around the call, the same
                            // bracketing used elsewhere in this class; the finally block below
                            // restores them.
                            CommonData.ApplyLoadRestoreSettings = true;
                            CommonData.LoadOptimizedSettings();
                            CommonData.ApplyLoadRestoreSettings = false;

                            try
                            {
                                #region To Apply AutoFit Column width and AutoFit Row Height for all the sheets.

                                try
                                {
                                    // Sheets are unlocked for resizing and locked again in the
                                    // finally block, even when resizing fails.
                                    Startup.UnlockAllSheets(string.Empty);

                                    foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in CommonData._WORKBOOK.Worksheets)
                                    {
                                        SheetEditorBL bl = new SheetEditorBL();
                                        SheetDetails shtDetails = bl.GetSheetDetails((sheet as Microsoft.Office.Interop.Excel.Worksheet).Name, true, true);

                                        CommonData.ResizeTablePlaceholdersWithLinkDataInstructions(shtDetails, sheet as Microsoft.Office.Interop.Excel.Worksheet);

                                        // Only sheets whose extended link is listed in
                                        // _AdjSheetWidth get row autofit. For each of their
                                        // layouts that has a #DOM# placeholder on the left, the
                                        // row of the first #PRIM# top placeholder is autofitted.
                                        if (CommonData._AdjSheetWidth != null && CommonData._AdjSheetWidth.Count > 0 && CommonData._AdjSheetWidth.Contains(shtDetails.ExtendedLink))
                                        {
                                            if (shtDetails.Layouts != null && shtDetails.Layouts.Count > 0)
                                            {
                                                for (int iter = 0; iter < shtDetails.Layouts.Count; iter++)
                                                {
                                                    LayoutDetails layoutDetails = shtDetails.Layouts[iter];
                                                    if (layoutDetails != null && layoutDetails.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left).Count > 0)
                                                    {
                                                        List<Placeholder> topPlaceholders = layoutDetails.TopPlaceholders();
                                                        Placeholder firstPrimaryPlaceholder = topPlaceholders.Find(p => p.PlaceholderId == "#PRIM#");
                                                        (sheet).get_Range(firstPrimaryPlaceholder.StartCol + firstPrimaryPlaceholder.StartRow).EntireRow.AutoFit();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Resizing errors are logged rather than shown, so the rest of
                                    // Proceed continues.
                                    ApplicationLog.WriteLog(ex);
                                }
                                finally
                                {
                                    CommonData.ApplyLoadRestoreSettings = true;
                                    CommonData.RestoreSettings();
                                    Startup.LockAllSheets(string.Empty);
                                }

                                #endregion

                                (CommonData._WORKBOOK.Worksheets["Content Page"] as Microsoft.Office.Interop.Excel.Worksheet).Select();
                            }
                            catch
                            {
                            }
                        }

                        // The save prompt is skipped when scoping was opened from editing existing
                        // data.
                        if (!EditXbrlData.ScopingOpenedOnEdit)
                        {
                            CommonData.CheckAndPromptForSave();
                        }

                        EditXbrlData.EditDataStChange = false;
                        EditXbrlData.EditDataTxChange = false;

                        // These are the values that CallRetainData compares against; emptying them
                        // means the next Proceed detects no switch until they are set again.
                        CommonData._PrevTaxonomyVersion = string.Empty;
                        CommonData._IsPrevIPOState = string.Empty;
                        CommonData._PrevRestated = string.Empty;
                        CommonData._PrevNatureofReport = string.Empty;
                        CommonData._PreviousYear = string.Empty;
                        CommonData._CurrentYear = string.Empty;
                    }
                }
                else
                {
                    // Validation failed: the form is shown again so the user can correct the
                    // answers.
                    this.Show();
                }
            }

            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Checks the start end dates.
        /// </summary>
        /// <returns></returns>
        private bool CheckStartEndDates()
        {
            // Prior-period dates are parsed with "-" as the separator and the configured
            // dateFormat as the short date pattern. An empty cell leaves the date at MinValue, and
            // the last matching row wins. Current-period dates come from ActionScopingQuestion,
            // and a start later than its end fails with BP02_01_EM10. The prior pair is compared
            // only when both dates are present, failing with BP02_01_EM11; equal dates pass.
            System.Globalization.DateTimeFormatInfo dtInfo = new System.Globalization.DateTimeFormatInfo();
            dtInfo.DateSeparator = "-";
            dtInfo.ShortDatePattern = System.Configuration.ConfigurationSettings.AppSettings["dateFormat"];
            DateTime prevStartDate = DateTime.MinValue;

            foreach (DataGridViewRow row in dgSubQuestion.Rows)
            {
                if (Convert.ToString(row.Cells["Values"].Tag) == "sg-dei_PriorPeriodStartDate")
                {
                    if (Convert.ToString(row.Cells["Values"].FormattedValue) != "")
                    {
                        prevStartDate = DateTime.Parse(Convert.ToString(row.Cells["Values"].FormattedValue), dtInfo);
                    }
                }
            }

            DateTime prevEndDate = DateTime.MinValue;

            foreach (DataGridViewRow row in dgSubQuestion.Rows)
            {
                if (row.Cells["Values"].Tag.ToString() == "sg-dei_PriorPeriodEndDate")
                {
                    if (Convert.ToString(row.Cells["Values"].FormattedValue) != "")
                    {
                        prevEndDate = DateTime.Parse(Convert.ToString(row.Cells["Values"].FormattedValue), dtInfo);
                    }
                }
            }

            DateTime currentStartDate = DateTime.Parse(ActionScopingQuestion.GetInstance().CurrentStartDate, dtInfo);
            DateTime currentEndDate = DateTime.Parse(ActionScopingQuestion.GetInstance().CurrentEndDate, dtInfo);

            if (currentStartDate > currentEndDate)
            {
                MsgBox.Show(string.Format(MessageResource.BP02_01_EM10, currentStartDate.ToString(System.Configuration.ConfigurationSettings.AppSettings["dateFormat"]), currentEndDate.ToString(System.Configuration.ConfigurationSettings.AppSettings["dateFormat"])), MessageBoxIcon.Error);
                return false;
            }
            else if (prevStartDate > prevEndDate && prevStartDate != DateTime.MinValue && prevEndDate != DateTime.MinValue)
            {
                MsgBox.Show(string.Format(MessageResource.BP02_01_EM11, prevStartDate.ToString(System.Configuration.ConfigurationSettings.AppSettings["dateFormat"]), prevEndDate.ToString(System.Configuration.ConfigurationSettings.AppSettings["dateFormat"])), MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        #endregion

        #region CallPriorYearRetainMethods

        /// <summary>
        /// Calls the retain data.
        /// </summary>
        private bool CallRetainData(ref bool hasTxChanged, ref bool hasNatureChanged, ref List<string> sheetsToRemove, ref List<string> actualSheetsToDelete, ref MemoryStream memorystream)
        {
            #region To detecte switch - taxonomy or extended link
            // Detects which switch happened. The main grid's taxonomy version is compared with
            // CommonData._PrevTaxonomyVersion, and the sub grid's nature text with the converted
            // previous nature. A taxonomy change takes priority, so the nature is compared only
            // when the taxonomy is unchanged. An empty previous value never counts as a change.
            string eTaxonomyVersion = "";

            foreach (DataGridViewRow row in dgMainQuestion.Rows)
            {
                if (Convert.ToString(row.Cells["Values"].Tag) == "sg-dei_TaxonomyVersion")
                {
                    eTaxonomyVersion = Convert.ToString(row.Cells["Values"].FormattedValue);
                }
            }

            string eNatureOfFinancialStatementsCompanyLevelOrConsolidated = "";

            foreach (DataGridViewRow row in dgSubQuestion.Rows)
            {
                if (row.Cells["Values"].Tag.ToString() == "sg-dei_NatureOfFinancialStatementsCompanyLevelOrConsolidated")
                {
                    eNatureOfFinancialStatementsCompanyLevelOrConsolidated = Convert.ToString(row.Cells["Values"].FormattedValue);
                }
            }

            // The previous nature is converted through GroupCompanyConstant before the comparison,
            // and the same converted text appears in the BP02_01_EM27 question.
            string newNatureOFRpt = GroupCompanyConstant.GetInstanceValueFor(CommonData._PrevNatureofReport);
            if (!string.IsNullOrEmpty(CommonData._PrevTaxonomyVersion) && CommonData._PrevTaxonomyVersion != eTaxonomyVersion)
            {
                hasTxChanged = true;
            }
            else if (!string.IsNullOrEmpty(CommonData._PrevNatureofReport) && newNatureOFRpt != eNatureOfFinancialStatementsCompanyLevelOrConsolidated)
            {
                hasNatureChanged = true;
            }
            #endregion

            #region prompt for retain data
            // Publishes the taxonomy flag and starts an empty new-sheet list, which the Proceed
            // handler later passes to ImportDataFromZip.
            PriorYearData._HasTaxChanged = hasTxChanged;
            PriorYearData._NewSheets = new List<string>();
            if (hasTxChanged)
            {
                // A No answer aborts the switch; when the switch-validation flow is continuing, no
                // question is asked.
                if (SwitchValidationUserControl.IsSwitchValidationContinue == false && MsgBox.Show(MessageResource.BP02_01_EM26, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return false;
                }

                // Swaps the DTS: the newly loaded DTS is saved into ms and the snapshot from the
                // caller is restored, so the instance for the switch is generated from the DTS
                // held before the switch. The caller's stream is closed here, so its later CanRead
                // checks see false.
                MemoryStream ms = new MemoryStream();
                BinaryFormatter bs = new BinaryFormatter();
                bs.Serialize(ms, TaxonomyManaging._DTS);
                memorystream.Seek(0, SeekOrigin.Begin);
                BinaryFormatter formatter2 = new BinaryFormatter();
                TaxonomyManaging._DTS = formatter2.Deserialize(memorystream) as DTS;
                memorystream.Close();
                memorystream.Dispose();



                CommonData.ApplyLoadRestoreSettings = true;
                CommonData.LoadOptimizedSettings();
                CommonData.ApplyLoadRestoreSettings = false;
                // Instance generation runs inside ProgressForm. A non-empty externalException
                // string is rethrown so it takes the same catch path as a real exception. An
                // OutOfMemoryException returns false without the generic message, and settings are
                // restored in every case.
                GenerateInstance _GenerateInstance = new GenerateInstance(true, false);
                try
                {
                    ProgressForm progressForm = new ProgressForm(_GenerateInstance.GenerateInstanceForTaxonomySwitch, "Generating XBRL", "Retaining Data", "Please wait. This might take 3-10 minutes to complete.", "Generating XBRL data");
                    progressForm.RunProgressForm();

                    if (_GenerateInstance.externalException != null && _GenerateInstance.externalException != string.Empty)
                        throw new Exception(_GenerateInstance.externalException);
                }
                catch (Exception ex)
                {
                    if (ex.GetType() != typeof(OutOfMemoryException))
                    {
                        MsgBox.Show(MessageResource.GEN_02, ex);
                    }
                    return false;
                }
                finally
                {
                    CommonData.ApplyLoadRestoreSettings = true;
                    CommonData.RestoreSettings();
                }

                // Recorded switch errors are displayed under the taxonomy-switch key and abort.
                // The Proceed handler then shows the form behind other windows.
                if (EditXbrlData._GenerateInstanceSwitchErrors != null)
                {
                    CommonData.DisplaySwitchInstanceError("ErrScopingTaxonomySwitch", EditXbrlData._GenerateInstanceSwitchErrors);
                    return false;
                }
                #region To remove minimum view extended links

                ActionScopingQuestion.GetInstance().SetMinimumViewExtendedLinks(this.dgSubQuestion, this.dgMainQuestion, ref sheetsToRemove);
                #endregion
                // Puts back the newly loaded DTS saved before instance generation, so the rest of
                // Proceed works with the selected taxonomy.
                ms.Seek(0, SeekOrigin.Begin);
                BinaryFormatter formatter = new BinaryFormatter();
                TaxonomyManaging._DTS = formatter.Deserialize(ms) as DTS;
                ms.Close();
                ms.Dispose();
            }
            else
            {
                #region To remove minimum view extended links

                // Without a taxonomy change, the links to remove are turned into worksheet names
                // through the table XML. Only sheets present in the workbook are added, because
                // looking up a missing sheet throws and the empty catch skips it.
                ActionScopingQuestion.GetInstance().SetMinimumViewExtendedLinks(this.dgSubQuestion, this.dgMainQuestion, ref sheetsToRemove);

                string deletedExtendedLinks = "";
                if (sheetsToRemove.Count > 0)
                {
                    TableXml tablexml = TableXml.GetTableXml(CommonData.GetPath("Tablexml"));
                    List<TableXmlSheet> lstSheets = UtilSheetXml.GetTableXmlSheets(tablexml);
                    foreach (TableXmlSheet sheet in lstSheets)
                    {
                        if (sheetsToRemove.Contains(sheet.LinkName))
                        {
                            Microsoft.Office.Interop.Excel.Worksheet workSheet = null;
                            try
                            {
                                workSheet = CommonData._WORKBOOK.Sheets[sheet.SheetName] as Microsoft.Office.Interop.Excel.Worksheet;
                                if (workSheet != null)
                                {
                                    actualSheetsToDelete.Add(sheet.SheetName);

                                    // The shown title is the part after the first "]"; for example
                                    // "[x] Title" becomes " Title", and a title without "]" is
                                    // kept whole.
                                    string sheetname2Show1 = sheet.SheetTitle.Substring(sheet.SheetTitle.IndexOf("]") + 1);
                                    deletedExtendedLinks = deletedExtendedLinks + sheetname2Show1 + "\n";
                                }
                            }
                            catch { }
                        }
                    }
                }
                #endregion
                // Nature change: after the user confirms with the old and new nature, the
                // group-company instance is generated, with the sheets to delete passed along.
                if (hasNatureChanged)
                {
                    if (SwitchValidationUserControl.IsSwitchValidationContinue == false && MsgBox.Show(string.Format(MessageResource.BP02_01_EM27, newNatureOFRpt, eNatureOfFinancialStatementsCompanyLevelOrConsolidated), MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return false;
                    }
                    CommonData.ApplyLoadRestoreSettings = true;
                    CommonData.LoadOptimizedSettings();
                    CommonData.ApplyLoadRestoreSettings = false;

                    GenerateInstance _GenerateInstance = new GenerateInstance(true, false);
                    try
                    {
                        ProgressForm progressForm = new ProgressForm(_GenerateInstance.GenerateInstanceForGroupCompany, actualSheetsToDelete, "Generate XBRL", "Retaining Data", string.Empty, "Generating XBRL data");
                        progressForm.RunProgressForm();

                        if (_GenerateInstance.externalException != null && _GenerateInstance.externalException != string.Empty)
                            throw new Exception(_GenerateInstance.externalException);
                    }
                    catch (Exception ex)
                    {
                        if (ex.GetType() != typeof(OutOfMemoryException))
                        {
                            MsgBox.Show(MessageResource.GEN_02, ex);
                        }
                        return false;
                    }
                    finally
                    {
                        CommonData.ApplyLoadRestoreSettings = true;
                        CommonData.RestoreSettings();
                    }

                    if (EditXbrlData._GenerateInstanceSwitchErrors != null)
                    {
                        CommonData.DisplaySwitchInstanceError("ErrScopingNatureSwitch", EditXbrlData._GenerateInstanceSwitchErrors);
                        return false;
                    }
                }
                else
                {
                    if (deletedExtendedLinks != "")
                    {
                        // With no nature change, a non-empty list of removed statements, one title
                        // per line, is confirmed first; TrimStart removes only leading commas.
                        if (SwitchValidationUserControl.IsSwitchValidationContinue == false && MsgBox.Show(string.Format(MessageResource.BP02_01_EM28, deletedExtendedLinks.TrimStart(new char[] { ',' })), MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return false;
                        }
                    }
                    // Statement switch: GenerateInstanceForStatementSwitch runs directly, without
                    // ProgressForm, and settings are restored both inside the try and in the
                    // finally block.
                    if (actualSheetsToDelete.Count > 0)
                    {
                        CommonData.ApplyLoadRestoreSettings = true;
                        CommonData.LoadOptimizedSettings();
                        CommonData.ApplyLoadRestoreSettings = false;
                        try
                        {
                            GenerateInstance _GenerateInstance = new GenerateInstance(true, false);
                            _GenerateInstance.GenerateInstanceForStatementSwitch(actualSheetsToDelete);
                            CommonData.RestoreSettings();
                            if (_GenerateInstance.externalException != null && _GenerateInstance.externalException != string.Empty)
                                throw new Exception(_GenerateInstance.externalException);
                        }
                        catch (Exception ex)
                        {
                            if (ex.GetType() != typeof(OutOfMemoryException))
                            {
                                MsgBox.Show(MessageResource.GEN_02, ex);
                            }
                            return false;
                        }
                        finally
                        {
                            CommonData.ApplyLoadRestoreSettings = true;
                            CommonData.RestoreSettings();
                        }

                        if (EditXbrlData._GenerateInstanceSwitchErrors != null)
                        {
                            CommonData.DisplaySwitchInstanceError("ErrScopingStatementSwitch", EditXbrlData._GenerateInstanceSwitchErrors);
                            return false;
                        }
                    }
                }
            }
            #endregion
            // True lets Proceed continue with saving and the package startup.
            return true;
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Handles the FormClosing event of the frmScopingQuestion control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
        private void FrmScopingQuestion_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Closing is allowed only when IsTaxonomyLoadingProcessActive returns true, and
                // otherwise is always cancelled. When allowed, both grids are refilled from the
                // saved question objects. The switch-validation window can still cancel while that
                // flow is not continuing.
                if (ActionScopingQuestion.GetInstance().IsTaxonomyLoadingProcessActive())
                {
                    ActionScopingQuestion.GetInstance().LoadDatagridFromSavedQuestionObjects(this.dgMainQuestion);
                    ActionScopingQuestion.GetInstance().LoadDatagridFromSavedQuestionObjects(this.dgSubQuestion);

                    try
                    {
                        if (SwitchValidationUserControl.IsSwitchValidationContinue == false && !SwitchValidationUserControl.ToContinueFromSwitchViewValidationWindow())
                        {
                            e.Cancel = true;
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        #region CheckSaveDataPrompt

        /// <summary>
        /// Checks the save data prompt.
        /// </summary>
        /// <returns></returns>
        private bool CheckSaveDataPrompt()
        {
            // True when both grids have rows and either nothing was saved before or the user
            // changed the scoping answers.
            if (this.dgMainQuestion.RowCount > 0 && this.dgSubQuestion.RowCount > 0 && (!ActionScopingQuestion.GetInstance().IsScopingSavedDataExist() || ActionScopingQuestion.GetInstance().CheckIfUserChangedScopingData(this.dgMainQuestion, this.dgSubQuestion)))
            {
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Handles the CellValueChanged event of the dg control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dgQuestion_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if ((sender as DataGridView).CurrentCell != null)
                {
                    try
                    {
                        // Has its own try so that a failure while clearing the error mark does not
                        // stop the date and name rules below.
                        if (!string.IsNullOrEmpty(Convert.ToString((sender as DataGridView).Rows[(sender as DataGridView).CurrentCell.RowIndex].Cells["Values"].Value)))
                        {
                            (sender as DataGridView).Rows[(sender as DataGridView).CurrentCell.RowIndex].Cells["Values"].ErrorText = string.Empty;
                        }
                    }
                    catch
                    {
                    }
                    // Detached from both grids while this handler may set a cell value, since
                    // setting Value raises CellValueChanged again and would re-enter here; it is
                    // reattached at the end.
                    this.dgMainQuestion.CellValueChanged -= new DataGridViewCellEventHandler(this.dgQuestion_CellValueChanged);
                    this.dgSubQuestion.CellValueChanged -= new DataGridViewCellEventHandler(this.dgQuestion_CellValueChanged);
                    Question question = (sender as DataGridView).Rows[e.RowIndex].Tag as Question;
                    // Both current-period dates pass this test, but only a non-empty start date
                    // triggers the taxonomy recompute, after which the last main-grid row's Values
                    // cell is locked.
                    if (question != null && (question.ElementID.Equals("sg-dei_CurrentPeriodEndDate") || question.ElementID.Equals("sg-dei_CurrentPeriodStartDate")))
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString((sender as DataGridView).Rows[e.RowIndex].Cells["Values"].Value)))
                        {
                            if (Convert.ToString((sender as DataGridView).Rows[e.RowIndex].Cells["Values"].Tag).ToLower().Equals(@"sg-dei_CurrentPeriodStartDate".ToLower()))
                            {
                                object val = ActionScopingQuestion.GetInstance().GetDatagridRow("sg-dei_TaxonomyVersion", this.dgMainQuestion, true).Tag;
                                ActionScopingQuestion.GetInstance().ComputeAndSetSelectedTaxonomy(sender as DataGridView, null, val, false);
                                this.dgMainQuestion["Values", this.dgMainQuestion.RowCount - 1].ReadOnly = true;
                            }
                        }
                    }

                    // Company name edits in column index 2 are stored trimmed; for example "  abc
                    // " becomes "abc", without re-entering this handler because it is detached.
                    if (question != null && question != null && question.ElementID.Equals("sg-dei_NameOfCompany"))
                    {
                        if (e.ColumnIndex == 2)
                        {
                            string strValue = (sender as DataGridView).CurrentCell.Value.ToNullString();
                            if (strValue != null)
                            {
                                (sender as DataGridView).Rows[(sender as DataGridView).CurrentCell.RowIndex].Cells["Values"].Value = strValue.Trim();
                            }
                        }
                    }
                    this.dgMainQuestion.CellValueChanged += new DataGridViewCellEventHandler(this.dgQuestion_CellValueChanged);
                    this.dgSubQuestion.CellValueChanged += new DataGridViewCellEventHandler(this.dgQuestion_CellValueChanged);
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        #region CellEnter

        /// <summary>
        /// Event_s the main question_ cell enter.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        public void dgQuestion_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The four period-date cells are locked on every entry, so they are never typed
                // into, whatever caused the entry.
                if (((sender as DataGridView).CurrentCell != null && Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_CurrentPeriodEndDate".ToLower())) || Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_CurrentPeriodStartDate".ToLower()) || Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_PriorPeriodEndDate".ToLower()) || Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_PriorPeriodStartDate".ToLower()))
                {
                    Question question = (sender as DataGridView).Rows[(sender as DataGridView).CurrentCell.RowIndex].Tag as Question;
                    (sender as DataGridView).CurrentCell.ReadOnly = true;
                }

                // The date dialog opens only for entries not caused by DataGridView_MouseDown or
                // by the Next handler's Focus calls, which set the flag beforehand. A disabled
                // question or a disabled grid gets no dialog.
                if (!this.executingMouseDown)
                {
                    if (((sender as DataGridView).CurrentCell != null && Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_CurrentPeriodEndDate".ToLower())) || Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_CurrentPeriodStartDate".ToLower()) || Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_PriorPeriodEndDate".ToLower()) || Convert.ToString((sender as DataGridView).CurrentCell.Tag).ToLower().Equals(@"sg-dei_PriorPeriodStartDate".ToLower()))
                    {
                        Question question = (sender as DataGridView).Rows[(sender as DataGridView).CurrentCell.RowIndex].Tag as Question;

                        (sender as DataGridView).CurrentCell.ReadOnly = true;

                        if (question.IsDisabled == false && (sender as DataGridView).Enabled == true)
                        {
                            AddDatetime _addDatetime = new AddDatetime((sender as DataGridView).CurrentCell, Convert.ToString((sender as DataGridView).CurrentCell.Value));
                            _addDatetime.ShowDialog();
                        }
                    }
                }
                // Cleared after each entry, so the flag covers only the first cell entry after it
                // was set.
                this.executingMouseDown = false;
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }
        #endregion

        private void btnExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // Exports this form's data through ActionExportToExcel, then activates the form
                // again so it comes back to the front.
                ActionExportToExcel actionExportToExcel = new ActionExportToExcel();
                actionExportToExcel.ExportToExcel(this, false, false);
                this.Activate();
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Sets the null to _frm scoping question.
        /// </summary>
        internal static void Reset()
        {
            // The next GetInstance builds a new form. The old object is only dropped here; the
            // static taxonomy path is kept.
            frmScopingQuestionObject = null;
        }

        #region Save On Application Close

        /// <summary>
        /// Saves the on application close.
        /// </summary>
        /// <param name="cancelExcelExitingEvent">if set to <c>true</c> [cancel excel exiting event].</param>
        internal void SaveOnApplicationClose(ref bool cancelExcelExitingEvent)
        {
            // Asks with BP02_01_EM19 only when there is data to save. A No answer brings the form
            // to the front and sets the ref flag so the caller cancels the Excel exit. Any other
            // answer leaves the flag as it was passed in, and nothing is saved here.
            if (ActionScopingQuestion.CheckDataExistForSave(this.dgMainQuestion, this.dgSubQuestion))
            {
                DialogResult dialogResult = MsgBox.Show(MessageResource.BP02_01_EM19, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.No)
                {
                    this.Focus();
                    this.Activate();
                    cancelExcelExitingEvent = true;
                }
            }
        }
        #endregion
        #endregion
    }
}
