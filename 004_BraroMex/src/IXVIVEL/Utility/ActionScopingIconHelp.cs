using System;
using System.Drawing;
using System.Windows.Forms;
using braroMex.IXVIVEL.Classes;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// The help of a filing-information question (a row of the screen's grids): the text kept in the add-in's resources under
    /// the element id ("id_answer" for the help of one answer), else the question's scope text
    /// </summary>
    public class TagHelp
    {
        #region Attributes

        public string ElementID { get; set; }

        public string Title { get; set; }

        public string Info { get; set; }

        #endregion
    }

    public class ActionScopingIconHelp
    {
        #region Data members

        private static ActionScopingIconHelp instance;

        #endregion

        #region Methods

        /// <summary>
        /// One shared instance, created on the first call.
        /// </summary>
        public static ActionScopingIconHelp GetInstance()
        {
            if (instance == null)
                instance = new ActionScopingIconHelp();
            return instance;
        }

        /// <summary>
        /// Puts the help-icon column in front of the grid's columns (once, before the grid has rows: Mono misplaces replaced cells
        /// when a column is inserted later; the screen's handlers count it: label 1, answer 2, a click on the icon shows the
        /// question's help; each row added shows the icon) and makes each question's help the tooltip of its icon and label
        /// </summary>
        public void LoadScopingIconHelp(DataGridView dg)
        {
            // The name check means the column and its RowsAdded handler are added only once per
            // grid, so repeated calls just refresh the tooltips.
            if (!dg.Columns.Contains("HelpIcon"))
            {
                DataGridViewImageColumn icon = new DataGridViewImageColumn();
                icon.Name = "HelpIcon";
                icon.HeaderText = string.Empty;
                icon.Image = SystemIcons.Information.ToBitmap();
                icon.ImageLayout = DataGridViewImageCellLayout.Zoom;
                icon.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                icon.Width = 26;
                icon.ReadOnly = true;
                // Inserting at index 0 shifts every other column by one. The fixed indexes used
                // elsewhere (1 for the label, 2 for the answer) rely on this.
                dg.Columns.Insert(0, icon);
                dg.RowsAdded += (sender, e) =>
                {
                    // RowsAdded reports a block of rows from RowIndex through RowIndex + RowCount
                    // - 1, e.g. 5 and 3 cover rows 5, 6 and 7.
                    for (int index = e.RowIndex; index < e.RowIndex + e.RowCount; index++)
                        dg.Rows[index].Cells["HelpIcon"].Value = icon.Image;
                };
            }
            foreach (DataGridViewRow row in dg.Rows)
            {
                // Rows without an element id in the Values tag get no tooltip.
                if (row.Cells.Count == 0 || row.Cells["Values"].Tag == null)
                    continue;
                TagHelp help = GetInfoForTags(Convert.ToString(row.Cells["Values"].Tag), dg);
                if (help != null && !string.IsNullOrEmpty(help.Info))
                    row.Cells["HelpIcon"].ToolTipText = row.Cells["FilingInformation"].ToolTipText = help.Info;
            }
        }

        /// <summary>
        /// The help of the question of that element id
        /// </summary>
        public TagHelp GetInfoForTags(string elementId, DataGridView dg)
        {
            TagHelp help = new TagHelp { ElementID = elementId };
            Question question = FindQuestion(elementId, dg);
            if (question != null)
                help.Title = question.Label;
            help.Info = ReadHelp(elementId);
            // The scope text is used only when it differs from the label, so the tooltip never
            // just repeats the question.
            if (string.IsNullOrEmpty(help.Info) && question != null && question.Scope != question.Label)
                help.Info = question.Scope;
            return help;
        }

        /// <summary>
        /// The help of one answer ("elementId_answer"); none when the resources hold no text for it
        /// </summary>
        public TagHelp GetInfoForTagsAdditional(string value, DataGridView dg)
        {
            TagHelp help = new TagHelp();
            // There is no break, so when several element ids prefix the value, the last matching
            // row sets the id and title. E.g. "abc_yes" matches the row tagged "abc".
            foreach (DataGridViewRow row in dg.Rows)
            {
                string elementId = row.Cells.Count > 0 ? Convert.ToString(row.Cells["Values"].Tag) : string.Empty;
                if (elementId.Length > 0 && value.StartsWith(elementId + "_"))
                {
                    help.ElementID = elementId;
                    Question question = row.Tag as Question;
                    if (question != null)
                        help.Title = question.Label;
                }
            }
            // The text is looked up under the full answer key, whether or not a row matched.
            help.Info = ReadHelp(value);
            return help;
        }

        private static Question FindQuestion(string elementId, DataGridView dg)
        {
            foreach (DataGridViewRow row in dg.Rows)
            {
                if (row.Cells.Count > 0 && Convert.ToString(row.Cells["Values"].Tag) == elementId)
                    return row.Tag as Question;
            }
            return null;
        }

        private static string ReadHelp(string key)
        {
            // Any failure reading the resources is logged and treated as no help, so it does not
            // propagate to the grid code.
            try
            {
                return ManageResourceReader.ReadResources().GetString(key);
            }
            catch (Exception ex)
            {
                ApplicationLog.WriteLog(ex);
                return null;
            }
        }

        #endregion
    }
}
