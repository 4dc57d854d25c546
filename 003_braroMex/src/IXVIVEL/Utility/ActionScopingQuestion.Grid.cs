using System;
using System.Collections.Generic;
using System.Windows.Forms;
using braroMex.IXVIVEL.Classes;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// The answers of the filing-information screen's grids (a row per question: its Question in the row's Tag, the element id
    /// in the Tag of the "Values" cell, the answer in that cell: the value of a list item, shown as its text) kept in the workbook
    /// </summary>
    public partial class ActionScopingQuestion
    {
        #region Methods

        /// <summary>
        /// Keeps the answers of both grids in the workbook and sets the answer properties from them
        /// </summary>
        public void SaveScopingQuestionToSheet(DataGridView dgMainQuestion, DataGridView dgSubQuestion)
        {
            // The main grid is read first. A question whose element id is in both grids keeps the
            // main grid's answer.
            List<Question> questions = new List<Question>();
            AddGridAnswers(dgMainQuestion, questions);
            AddGridAnswers(dgSubQuestion, questions);
            // GetScopingFromSheet, called during the save, replaces this object with the one read
            // back from the cell.
            if (actionScopingQuestionObject == null)
                actionScopingQuestionObject = new ActionScopingQuestion();
            actionScopingQuestionObject.ScopingQuestion = questions;
            SaveScopingToSheet(questions);
        }

        /// <summary>
        /// Whether the grids hold answers the workbook has not kept (the screen closing would lose them)
        /// </summary>
        public static bool CheckDataExistForSave(DataGridView dgMainQuestion, DataGridView dgSubQuestion)
        {
            // Reads the workbook only. No answer property is set, so checking before closing
            // changes nothing.
            ActionScopingQuestion saved = GetInstance().GetScopingQuestionFromSheet();
            List<Question> questions = new List<Question>();
            AddGridAnswers(dgMainQuestion, questions);
            AddGridAnswers(dgSubQuestion, questions);
            foreach (Question question in questions)
            {
                // Empty and disabled answers never count as unsaved. Clearing a saved answer on
                // its own does not trigger a save prompt.
                if (string.IsNullOrEmpty(question.TextValue) || question.IsDisabled)
                    continue;
                // Compared by shown text, not by item value.
                Question savedQuestion = saved == null || saved.ScopingQuestion == null ? null
                    : saved.ScopingQuestion.Find(q => q.ElementID == question.ElementID);
                if (savedQuestion == null || savedQuestion.TextValue != question.TextValue)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The answers as the grid holds them now, with their labels (MapTagAndValues keeps the first answer it maps of each
        /// question and sets the answer properties, which a check before closing must not do)
        /// </summary>
        private static void AddGridAnswers(DataGridView dg, List<Question> questions)
        {
            // A null grid adds nothing.
            if (dg == null)
                return;
            foreach (DataGridViewRow row in dg.Rows)
            {
                // Only rows with an element id in the "Values" cell's Tag are answers.
                if (row == null || row.Cells.Count == 0 || row.Cells["Values"].Tag == null)
                    continue;
                // When the row's Tag is not a Question, type and flags keep their defaults.
                Question rowQuestion = row.Tag as Question;
                Question answer = new Question();
                // Convert.ToString turns a null Tag or Value into an empty string, so the Replace
                // calls below cannot throw.
                answer.ElementID = Convert.ToString(row.Cells["Values"].Tag);
                answer.DefaultValue = Convert.ToString(row.Cells["Values"].Value);
                // FormattedValue is the text the cell shows. For a list cell this is the item's
                // text, while Value holds its value.
                answer.TextValue = Convert.ToString(row.Cells["Values"].FormattedValue);
                answer.Label = Convert.ToString(row.Cells["FilingInformation"].Value);
                if (rowQuestion != null)
                {
                    answer.type = rowQuestion.type;
                    answer.IsDisabled = rowQuestion.IsDisabled;
                    answer.IsMandatory = rowQuestion.IsMandatory;
                    answer.Scope = rowQuestion.Scope;
                }
                // Only the company name keeps line breaks and tabs. Every other answer has them
                // removed, e.g. "Yes\r\n" becomes "Yes".
                if (!answer.ElementID.Equals("sg-dei_NameOfCompany", StringComparison.OrdinalIgnoreCase))
                {
                    answer.DefaultValue = answer.DefaultValue.Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);
                    answer.TextValue = answer.TextValue.Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);
                }
                // The first row seen for an element id wins.
                if (!questions.Exists(q => q.ElementID == answer.ElementID))
                    questions.Add(answer);
            }
        }

        #endregion
    }
}
