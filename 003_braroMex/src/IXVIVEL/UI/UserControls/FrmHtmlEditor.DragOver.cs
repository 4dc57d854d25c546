using System.Windows.Forms;

namespace braroMex.IXVIVEL.UI.UserControls
{
    public partial class FrmHtmlEditor
    {
        /// <summary>
        /// Text dragged over the editor (from a sheet or another document) is copied in; other data is refused
        /// </summary>
        private void EditorControl_DragOver(object sender, DragEventArgs e)
        {
            // The Copy effect tells the drag source to keep its data, so text dragged in from a
            // sheet is never moved out of it.
            if (e.Data.GetDataPresent(DataFormats.Text) || e.Data.GetDataPresent(DataFormats.UnicodeText) || e.Data.GetDataPresent(DataFormats.Rtf))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }
    }
}
