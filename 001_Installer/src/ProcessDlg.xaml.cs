/*
 * Runs one install or removal inside a progress window. The constructor picks the mode from its
 * message and wires the worker, Loaded starts it, and DoWork hands this window and the worker to
 * InstallHelper or UninstallHelper, which can post step text through SetActionName.
 * RunWorkerCompleted turns the error, cancel or result into a sentence for ExitDlg and closes the
 * window. Closing is refused while the worker is busy, and Cancel only sets the worker's
 * cancellation flag, so the run stops early only where the helpers check it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace CyreLix
{
    /// <summary>
    /// Interaction logic for ProcessDlg.xaml: runs the install, or the removal when a message is given,
    /// on a background worker, shows its progress and ends on the ExitDlg.
    /// </summary>
    public partial class ProcessDlg : Window
    {
        /// <summary>
        /// Removal without questions and without the finish screen (the first half of a repair)
        /// </summary>
        public bool m_Silent = false;

        /// <summary>
        /// Set once in the constructor; DoWork uses it to pick the helper and RunWorkerCompleted
        /// uses it to pick the wording.
        /// </summary>
        private bool m_isUninstall = false;
        /// <summary>
        /// Shared with the helpers, which report progress and see cancel requests through it.
        /// </summary>
        private BackgroundWorkerF m_bgw = null;

        /// <param name="message">Empty to install; otherwise the removal message to show</param>
        public ProcessDlg(string message)
        {
            InitializeComponent();
            BindEvents();

            LogoHelper objLogoHelper = new LogoHelper();
            objLogoHelper.BindLogo(imgLogo);

            m_isUninstall = !string.IsNullOrEmpty(message);
            if (m_isUninstall)
            {
                txtProcessInfo.Text = message;
            }
            else
            {
                txtProcessInfo.Text = "Please wait while the setup wizard installs MiriNia Preparation Tool. This may take several minutes.";
            }

            m_bgw = new BackgroundWorkerF(this);
            m_bgw.WorkerReportsProgress = true;
            m_bgw.WorkerSupportsCancellation = true;
            m_bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
            m_bgw.ProgressChanged += new ProgressChangedEventHandler(bgw_ProgressChanged);
            m_bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
        }

        private void BindEvents()
        {
            Loaded += new RoutedEventHandler(ProcessDlg_Loaded);
            Closing += new CancelEventHandler(ProcessDlg_Closing);
            lblCancel.MouseDown += new MouseButtonEventHandler(lblCancel_MouseDown);
        }

        private void ProcessDlg_Loaded(object sender, RoutedEventArgs e)
        {
            // Started only once the window is loaded, so progress and step text have a shown
            // target.
            m_bgw.RunWorkerAsync();
        }

        private void ProcessDlg_Closing(object sender, CancelEventArgs e)
        {
            // The window stays until the worker has stopped
            e.Cancel = m_bgw.IsBusy;
        }

        private void lblCancel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Does nothing once the run is over or a cancel is already pending, so the question is
            // not asked twice.
            if (e.LeftButton == MouseButtonState.Pressed && m_bgw.IsBusy && !m_bgw.CancellationPending)
            {
                if (new CancelDlg().ShowDialog("Do you want to cancel the setup of MiriNia Preparation Tool?") == MessageBoxResult.Yes)
                {
                    SetActionName("Cancelling...");
                    m_bgw.CancelAsync();
                }
            }
        }

        /// <summary>
        /// Shows the current step; called from the worker as well
        /// </summary>
        public void SetActionName(string actionName)
        {
            if (!Dispatcher.CheckAccess())
            {
                // From the worker thread the call is sent to the UI thread and waits there until
                // the label is set.
                Dispatcher.Invoke(new Action(() => SetActionName(actionName)));
                return;
            }
            lblActionName.Content = actionName;
        }

        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (m_isUninstall)
            {
                UninstallHelper objUninstallHelper = new UninstallHelper(m_bgw);
                e.Result = objUninstallHelper.StartUninstall(this, m_Silent);
            }
            else
            {
                InstallHelper objInstallHelper = new InstallHelper(m_bgw);
                objInstallHelper.StartInstall(this);
                // An install that returns without throwing counts as success.
                e.Result = true;
            }
            // Marks the run cancelled whenever a cancel was requested, even if the helper reached
            // its end.
            e.Cancel = m_bgw.CancellationPending;
        }

        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Clamped, so a report of 120 on a bar whose maximum is 100 shows 100.
            pbProgress.Value = Math.Min(e.ProgressPercentage, pbProgress.Maximum);
        }

        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string sProduct = "MiriNia Preparation Tool";
            string sResult;
            bool isSucceeded = false;

            // Error first, then cancel, then result: only the last branch reads e.Result, which
            // throws for a cancelled or failed run.
            if (e.Error != null)
            {
                sResult = sProduct + (m_isUninstall ? " could not be removed: " : " could not be installed: ") + e.Error.Message;
            }
            else if (e.Cancelled)
            {
                sResult = (m_isUninstall ? "The removal of " : "The setup of ") + sProduct + " was cancelled before it completed.";
            }
            else if (!(bool)e.Result)
            {
                // Reached only by a removal, since an install that does not throw sets the result
                // to true.
                sResult = sProduct + " has not been removed.";
            }
            else
            {
                isSucceeded = true;
                pbProgress.Value = pbProgress.Maximum;
                sResult = sProduct + (m_isUninstall ? " has been successfully removed." : " has been successfully installed.");
            }

            // A silent run shows the finish screen only on failure.
            if (!m_Silent || !isSucceeded)
            {
                ExitDlg objExitDlg = new ExitDlg();
                if (isSucceeded)
                {
                    objExitDlg.SetResultInfoText(sResult, true);
                }
                else
                {
                    objExitDlg.SetResultInfoText(sResult);
                }
                Visibility = Visibility.Hidden;
                objExitDlg.ShowDialog();
            }
            // The worker is no longer busy when this handler runs, so Closing lets the window go.
            Close();
        }
    }
}
