/*
 * Builds a fixed legend: one list entry per placeholder kind, with text and background taken from
 * Placeholder's form label and colour helpers.
 */
using System.Drawing;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// The legend of the sheets: each kind of placeholder with the colour it has on the sheet
    /// </summary>
    public partial class FrmLegend : Form
    {
        /// <summary>
        /// Entries appear in this order; a kind left out of this array gets no legend entry.
        /// </summary>
        private static readonly string[] placeholders =
        {
            PlaceholderTypes.PrimaryItem, PlaceholderTypes.DomainPlaceholder, PlaceholderTypes.DynamicDomainPlaceholder,
            PlaceholderTypes.ExtensibleDomainPlaceholder, PlaceholderTypes.StartDatePlaceholder, PlaceholderTypes.EndDatePlaceholder,
            PlaceholderTypes.UnitPlaceholder, PlaceholderTypes.Scale, PlaceholderTypes.TablePlaceholder
        };

        public FrmLegend()
        {
            InitializeComponent();
            foreach (string placeholderId in placeholders)
            {
                ListViewItem item = new ListViewItem(Placeholder.GetLabelForForm(placeholderId));
                item.BackColor = Placeholder.GetColorForForm(placeholderId);
                // Picks readable text: brightness is HSL lightness from 0 to 1, so navy (0,0,128)
                // gives about 0.25 and white text, while lighter backgrounds get black.
                item.ForeColor = item.BackColor.GetBrightness() < 0.4f ? Color.White : Color.Black;
                lvLegend.Items.Add(item);
            }
        }
    }
}
