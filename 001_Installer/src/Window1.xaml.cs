/*
 * Opening installer window where installing can start only once the terms checkbox is ticked. The
 * checkbox enables or greys out the Install label. The terms link opens the agreement dialog
 * modally, and Install opens the progress dialog and closes this window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Drawing;
using System.Drawing.Imaging;

namespace CyreLix
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
            // Disabled until the terms checkbox raises Checked.
            lblInstall.IsEnabled = false;
            BindEvents();

            LogoHelper objLogoHelper = new LogoHelper();
            objLogoHelper.BindLogo(imgLogo);
        }

        private void chkTermsAndCondition_Unchecked(object sender, RoutedEventArgs e)
        {
            lblInstall.IsEnabled = false;
            // The grey background marks the Install label as unavailable while the terms are not
            // accepted.
            lblInstall.Background = System.Windows.Media.Brushes.LightGray;
        }

        private void chkTermsAndCondition_Checked(object sender, RoutedEventArgs e)
        {
            lblInstall.IsEnabled = true;
            lblInstall.Background = System.Windows.Media.Brushes.Transparent;
        }

        private void BindEvents()
        {
            chkTermsAndCondition.Checked += new RoutedEventHandler(chkTermsAndCondition_Checked);
            chkTermsAndCondition.Unchecked += new RoutedEventHandler(chkTermsAndCondition_Unchecked);
            lblClose.MouseDown += new MouseButtonEventHandler(lblClose_MouseDown);
            lblInstall.MouseDown += new MouseButtonEventHandler(lblInstall_MouseDown);            
        }

        /// <summary>
        /// The progress window is shown before this one closes, so the application still has an
        /// open window.
        /// </summary>
        private void lblInstall_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Passes an empty string to the progress dialog's constructor.
                ProcessDlg objProcessDlg = new ProcessDlg(string.Empty);
                objProcessDlg.Show();
                Close();
            }
        }

        private void lblClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Close();
            }
        }

        private void hyperTermsAndCond_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Marks the event handled so that the link is not followed as a navigation; the
            // agreement opens in its own dialog instead.
            e.Handled = true;
            // The terms dialog hides this window while open and shows it again on close.
            TermsAndConditionDlg objTermsAndConfitionDlg = new TermsAndConditionDlg(this);
            objTermsAndConfitionDlg.ShowDialog();
        }        
    }
}
