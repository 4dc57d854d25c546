/*
 * A modal Yes/No question. The label handlers store the answer in _mboxRes before closing, and
 * ShowDialog(string) sizes the window, shows it and returns that answer.
 */
using System.Windows;
using System.Windows.Input;

namespace CyreLix
{
    /// <summary>
    /// Interaction logic for canceldlg.xaml: the Yes/No question box (X answers Cancel)
    /// </summary>
    public partial class CancelDlg : Window
    {
        /// <summary>
        /// Starts as Cancel, so a window closed any other way than through the three labels answers
        /// Cancel.
        /// </summary>
        MessageBoxResult _mboxRes = MessageBoxResult.Cancel;
        public CancelDlg()
        {
            InitializeComponent();
            BindEvents();
        }

        private void BindEvents()
        {
            lblYes.MouseDown += new MouseButtonEventHandler(lblYes_MouseDown);
            lblNo.MouseDown += new MouseButtonEventHandler(lblNo_MouseDown);
            lblClose.MouseDown += new MouseButtonEventHandler(lblClose_MouseDown);
        }

        private void lblClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                _mboxRes = MessageBoxResult.Cancel;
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

        public MessageBoxResult ShowDialog(string message)
        {
            // Over 100 characters, e.g. 150, gives a height of 220; 100 or fewer gives 160.
            if (message.Length > 100)
            {
                this.Height = 220;
            }
            else
            {
                this.Height = 160;
            }
            lblInfo.Text = message;
            // Blocks until the window closes; the base method's bool result is not used.
            this.ShowDialog();
            return _mboxRes;
        }
    }
}
