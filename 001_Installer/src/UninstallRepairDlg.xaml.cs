/*
 * Dialog offering uninstall or repair. Each choice hides this window, runs modal ProcessDlg
 * windows and closes itself when they return, while the close label and button simply close it.
 * The constructor binds the logo after wiring the events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CyreLix
{
    /// <summary>
    /// Interaction logic for UninstallRepairDlg.xaml
    /// </summary>
    public partial class UninstallRepairDlg : Window
    {
        public UninstallRepairDlg()
        {
            InitializeComponent();
            this.BindEvents();

            LogoHelper helper = new LogoHelper();
            helper.BindLogo(this.imgLogo);

        }

        private void BindEvents()
        {
            this.lblClose.MouseDown += new MouseButtonEventHandler(lblClose_MouseDown);
            // The close label and the close button share one handler.
            this.btnClose.MouseDown += new MouseButtonEventHandler(lblClose_MouseDown);
            this.lblRepair.MouseDown += new MouseButtonEventHandler(lblRepair_MouseDown);
            this.lblUninstall.MouseDown += new MouseButtonEventHandler(lblUninstall_MouseDown);
        }

        private void lblClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.Close();
            }
        }

        private void lblUninstall_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                // The window is only hidden here, because ShowDialog blocks this handler. Close
                // runs only after the modal ProcessDlg returns.
                this.Visibility = Visibility.Hidden;
                ProcessDlg process = new ProcessDlg("Please wait while the setup wizard removes MiriNia Preparation Tool. This may take saveral minutes.");
                process.ShowDialog();
                this.Close();
            }
        }

        private void lblRepair_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                // If the tool is running, the repair stops before anything is hidden. A message
                // box is shown and this dialog stays open for another choice.
                bool isRun = CommonData.isToolRunning();
                if (isRun)
                {
                    // Invoke from the UI thread runs the delegate synchronously, so the return
                    // below happens only after the message box closes.
                    this.Dispatcher.Invoke(new Action(() =>
                                            {
                                                string err_code = "BP07-EM01";
                                                string msg = "MiriNia Preparation Tool is in use. Please close the application before repair it.";
                                                OkDlg okDlg = new OkDlg();
                                                okDlg.ShowDialog(msg);
                                            }));

                    return;
                }
                this.Visibility = Visibility.Hidden;
                ProcessDlg process = new ProcessDlg("Please wait while the setup wizard removes MiriNia Preparation Tool. This may take saveral minutes.");
                // Repair runs two ProcessDlg windows in turn. The first, flagged m_Silent, carries
                // the removal message. The second gets an empty message and is made visible
                // explicitly before ShowDialog.
                process.m_Silent = true;
                process.ShowDialog();
                GC.Collect();
                process = new ProcessDlg(string.Empty);
                process.Visibility = Visibility.Visible;
                process.ShowDialog();

                this.Close();
            }
        }
    }
}
