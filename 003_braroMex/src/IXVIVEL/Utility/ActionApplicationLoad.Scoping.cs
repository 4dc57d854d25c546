using braroMex.IXVIVEL.UI.Forms;

namespace braroMex.IXVIVEL.Utility
{
    public static partial class ActionApplicationLoad
    {
        /// <summary>
        /// Reloads the scoping answers kept in the workbook and shows the scoping questions: at start-up (onStartup) only when
        /// the workbook holds no answers yet, otherwise always
        /// </summary>
        public static void LoadScopingQuestionsOnStartup(bool onStartup)
        {
            // The answers are reloaded before the check, so hasAnswers reflects the workbook as it
            // is now. When onStartup is false, the dialog is always shown.
            LoadInitialScopingInformation();
            bool hasAnswers = ActionScopingQuestion.GetInstance().IsScopingSavedDataExist();
            if (onStartup && hasAnswers)
                return;
            FrmScopingQuestion screen = FrmScopingQuestion.GetInstance();
            screen.LoadData();
            screen.ShowDialog();
        }
    }
}
