/*
 * Final dialog that shows the result text and the logo; both the Close and the Finish labels only
 * close the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Drawing;

namespace CyreLix
{
    /// <summary>
    /// Interaction logic for ExitDlg.xaml
    /// </summary>
    public partial class ExitDlg : Window
    {
        public ExitDlg()
        {
            InitializeComponent();
            BindEvents();

            LogoHelper objLogoHelper = new LogoHelper();
            // Puts the shared logo into this dialog's image control.
            objLogoHelper.BindLogo(imgLogo);
        }

        private void lblClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Close();
            }
        }

        private void BindEvents()
        {
            lblClose.MouseDown += new MouseButtonEventHandler(lblClose_MouseDown);
            lblFinish.MouseDown += new MouseButtonEventHandler(lblFinish_MouseDown);
        }

        private void lblFinish_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Close();
            }
        }

        public void SetResultInfoText(string text)
        {
            // This overload marks the text as an error by turning it red.
            lblResultInfo.Foreground = System.Windows.Media.Brushes.Red;
            lblResultInfo.Text = text;
        }

        public void SetResultInfoText(string text, bool isInformation)
        {
            // Only sets the text, so the label keeps whatever foreground it already had.
            lblResultInfo.Text = text;
        }
    }
}
