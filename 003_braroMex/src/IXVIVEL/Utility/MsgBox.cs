/*
 * Shows a modal message box with only an OK button, picking the icon from a numeric type code; any
 * code other than 1, 2 or 3 shows nothing.
 */
using System.Windows.Forms;

namespace braroMex.IXVIVEL.Utility
{
    public partial class MsgBox
    {
        public static void Show(string caption,string msg, int msgtype)
        {
            // 1 gives the hand icon, 2 the exclamation icon and 3 the asterisk icon.
            switch (msgtype)
            {
                 case 1:
                     MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                     break;
                 case 2:
                     MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                     break;
                 case 3:
                     MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                     break;
            }
            
            
        }
    }
}
