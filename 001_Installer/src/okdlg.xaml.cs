/*
 * Message box with a single OK button, whose ShowDialog overload takes the message, sizes the
 * window to the message length and returns a result once the dialog closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CyreLix
{
    /// <summary>
    /// Interaction logic for okdlg.xaml
    /// </summary>
    public partial class OkDlg : Window
    {
        /// <summary>
        /// Stays Cancel unless a label click sets it, for example when the window is closed by
        /// other means.
        /// </summary>
        MessageBoxResult _mboxRes = MessageBoxResult.Cancel;
        public OkDlg()
        {
            InitializeComponent();
            BindEvents();
        }

        private void BindEvents()
        {
            // The OK label is wired to the Yes handler, so OK yields Yes and Close yields No.
            lblOk.MouseDown += new MouseButtonEventHandler(lblYes_MouseDown);
            lblClose.MouseDown += new MouseButtonEventHandler(lblClose_MouseDown);
        }

        private void lblClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                _mboxRes = MessageBoxResult.No;
                this.Close();
            }
        }

        private void lblNo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                _mboxRes = MessageBoxResult.No;
                this.Close();
            }
        }

        private void lblYes_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                _mboxRes = MessageBoxResult.Yes;
                this.Close();
            }
        }

        /// <summary>
        /// The window is 220 high for messages over 100 characters, else 160; a 150-character
        /// message gives 220.
        /// </summary>
        public MessageBoxResult ShowDialog(string message)
        {
            if (message.Length > 100)
            {
                this.Height = 220;
            }
            else
            {
                this.Height = 160;
            }
            lblInfo.Text = message;
            // Blocks until a label click or other means closes the window.
            this.ShowDialog();
            return _mboxRes;
        }
    }
}
