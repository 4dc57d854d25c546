using System;
using System.Collections.Generic;
using System.Windows.Forms;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.Classes;

namespace braroMex.IXVIVEL.UI.UserControls
{
    /// <summary>
    /// The start-up (filing information) questions of the CustomConfigureApp file, with the answers saved in the workbook.
    /// OK keeps the answers in the workbook and applies them (reporting period, unit, scale... in the MainSheet).
    /// </summary>
    public partial class frmScopingQuest : Form
    {
        #region Data members

        private static frmScopingQuest instance;
        private List<Question> questions = new List<Question>();

        #endregion

        private frmScopingQuest()
        {
            InitializeComponent();
        }

        #region Methods

        public static frmScopingQuest GetInstance()
        {
            if (instance == null || instance.IsDisposed)
                instance = new frmScopingQuest();
            return instance;
        }

        /// <summary>
        /// Lists the questions; with hasSavedAnswers the answers kept in the workbook are shown
        /// </summary>
        public void FormLoad(bool hasSavedAnswers)
        {
            dgQuestions.Rows.Clear();
            questions = new List<Question>();
            if (DataStructure.CustomConfigureAppObject == null || DataStructure.CustomConfigureAppObject.Scoping == null)
                return;
            ActionScopingQuestion saved = ActionScopingQuestion.GetInstance();
            if (hasSavedAnswers)
                saved.GetScopingFromSheet();
            foreach (Question question in DataStructure.CustomConfigureAppObject.Scoping.Question)
            {
                Question answer = hasSavedAnswers && saved.ScopingQuestion != null ? saved.ScopingQuestion.Find(p => p.ElementID == question.ElementID) : null;
                int row = dgQuestions.Rows.Add(question.Label, answer != null ? answer.TextValue : question.DefaultValue);
                if (question.type != null && question.type.Equals("Combo", StringComparison.OrdinalIgnoreCase) && question.Item != null)
                {
                    DataGridViewComboBoxCell combo = new DataGridViewComboBoxCell();
                    foreach (Item item in question.Item)
                        combo.Items.Add(item.Name);
                    object current = dgQuestions.Rows[row].Cells[1].Value;
                    dgQuestions.Rows[row].Cells[1] = combo;
                    if (current != null && combo.Items.Contains(current))
                        combo.Value = current;
                }
                dgQuestions.Rows[row].Cells[1].ReadOnly = question.IsDisabled;
                questions.Add(question);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            List<Question> answers = new List<Question>();
            for (int i = 0; i < questions.Count; i++)
            {
                Question question = questions[i];
                string text = Convert.ToString(dgQuestions.Rows[i].Cells[1].Value);
                if (question.IsMandatory && string.IsNullOrEmpty(text))
                {
                    MessageBox.Show("Please answer: " + question.Label, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                Item chosen = question.Item == null ? null : question.Item.Find(p => p.Name == text);
                answers.Add(new Question
                {
                    ElementID = question.ElementID,
                    type = question.type,
                    Label = question.Label,
                    Scope = question.Scope,
                    TextValue = text,
                    DefaultValue = chosen != null ? chosen.value : text
                });
            }
            ActionScopingQuestion scoping = ActionScopingQuestion.GetInstance();
            scoping.SaveScopingToSheet(answers);
            scoping.SetTaxonomySelectedFromObject();
            new Startup().LookupActionForStartup(true);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion
    }
}
