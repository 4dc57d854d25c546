using System;
using System.Collections.Generic;
using System.Windows.Forms;
using braroMex.IXVIVEL.Classes;

namespace braroMex.IXVIVEL.UI.Forms
{
    /// <summary>
    /// The screen's list answers (DataGridViewComboBoxCell over the question's items, DisplayMember Name, ValueMember value) hold the
    /// item's value and show its name, as the screen's rules read them. Mono's DataGridViewComboBoxCell maps neither way (it shows the
    /// value and keeps the name chosen); these handlers map them there. On .NET the cell has mapped them already and they change nothing.
    /// </summary>
    public partial class FrmScopingQuestion
    {
        #region List answers

        /// <summary>
        /// A list cell shows the name of the item its value is
        /// </summary>
        private void dgQuestion_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells have index -1 and are left as they are. Only cells whose combo items
            // hold a matching value are mapped.
            Item item = e.RowIndex < 0 || e.ColumnIndex < 0 ? null : FindItem((sender as DataGridView)[e.ColumnIndex, e.RowIndex], p => p.value == Convert.ToString(e.Value));
            // Only string values are replaced.
            if (item != null && e.Value is string)
            {
                e.Value = item.Name;
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// A list cell left with the name of an item keeps that item's value
        /// </summary>
        private void dgQuestion_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell cell = (sender as DataGridView)[e.ColumnIndex, e.RowIndex];
            Item item = FindItem(cell, p => p.Name == Convert.ToString(cell.Value));
            // A name is swapped for its value only when no item has that text as its value, so a
            // cell already holding a value (as on .NET) is left alone.
            if (item != null && FindItem(cell, p => p.value == Convert.ToString(cell.Value)) == null)
            {
                cell.Value = item.value;
            }
        }

        /// <summary>
        /// Returns null unless the cell is a combo cell whose DataSource is a List&lt;Item&gt;.
        /// Find returns the first match.
        /// </summary>
        private static Item FindItem(DataGridViewCell cell, Predicate<Item> match)
        {
            DataGridViewComboBoxCell combo = cell as DataGridViewComboBoxCell;
            List<Item> items = combo == null ? null : combo.DataSource as List<Item>;
            return items == null ? null : items.Find(match);
        }

        #endregion
    }
}
