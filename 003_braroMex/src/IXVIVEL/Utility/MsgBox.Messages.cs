using System;
using System.Windows.Forms;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// Messages of the MessageResource file. Each text there is "code|caption|message" (e.g. "BP02_02_EM03|Invalid date|...").
    /// </summary>
    public partial class MsgBox
    {
        #region Message parts

        /// <summary>
        /// A message text is split on this character into at most three parts.
        /// </summary>
        private const char PartSeparator = '|';

        /// <summary>
        /// The caption part of a message text
        /// </summary>
        public static string GetCaptionText(string messageText)
        {
            string[] parts = Split(messageText);
            // Text that does not split into three parts gets the caption "braroMex", e.g. "plain
            // text" yields one part.
            return parts.Length == 3 ? parts[1] : "braroMex";
        }

        /// <summary>
        /// The message with its code in front ("BP02_02_EM03: ..."), as shown to the user
        /// </summary>
        public static string GetErrorCodeAndMessage(string messageText)
        {
            string[] parts = Split(messageText);
            // Without three parts the text is shown unchanged.
            return parts.Length == 3 ? parts[0] + ": " + parts[2] : messageText;
        }

        private static string[] Split(string messageText)
        {
            // The split is limited to 3 so a '|' inside the message stays in the last part, e.g.
            // "A|B|x|y" gives "A", "B", "x|y". Null is treated as empty.
            return (messageText ?? string.Empty).Split(new[] { PartSeparator }, 3);
        }

        #endregion

        #region Show

        /// <summary>
        /// Shows a message; a question (MessageBoxIcon.Question) is asked with Yes and No
        /// </summary>
        public static DialogResult Show(string messageText, MessageBoxIcon icon)
        {
            // Only Question returns Yes or No; every other icon returns OK.
            MessageBoxButtons buttons = icon == MessageBoxIcon.Question ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            return MessageBox.Show(GetErrorCodeAndMessage(messageText), GetCaptionText(messageText), buttons, icon);
        }

        /// <summary>
        /// Logs an error and tells the user what failed
        /// </summary>
        public static DialogResult Show(string messageText, Exception ex)
        {
            ApplicationLog.WriteLog(ex);
            // With a null ex, only the coded message is shown.
            string detail = ex == null ? string.Empty : Environment.NewLine + Environment.NewLine + ex.Message;
            return MessageBox.Show(GetErrorCodeAndMessage(messageText) + detail, GetCaptionText(messageText), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion
    }
}
