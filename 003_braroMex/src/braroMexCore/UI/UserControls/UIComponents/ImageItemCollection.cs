using System.Windows.Forms;

namespace braroMex.braroMexCore.UI.UserControls.UIComponents
{
    /// <summary>
    /// The images of an XPPanel's caption bar: ImageSet holds them; the panel draws the first one before its
    /// caption text when Expanded and the second one (or the first, if there is one only) when Collapsed.
    /// Without an ImageSet the caption shows text only.
    /// </summary>
    public class ImageItemCollection
    {
        private readonly Control owner;
        private ImageList imageSet;

        public ImageItemCollection(Control owner)
        {
            this.owner = owner;
        }

        public ImageList ImageSet
        {
            get { return imageSet; }
            set
            {
                imageSet = value;
                owner.Invalidate();
            }
        }
    }
}
