using System.Windows;

namespace CyreLix
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// "CyreLix.exe 1" (the uninstall shortcut and the Add/Remove Programs entry) opens the repair/uninstall
        /// screen; any other start opens the install screen.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Only an exact first argument "1" opens the repair/uninstall screen. Extra arguments
            // are ignored, and no argument or any other value shows the install window.
            if (e.Args.Length > 0 && e.Args[0] == "1")
            {
                UninstallRepairDlg objUninstallRepairDlg = new UninstallRepairDlg();
                objUninstallRepairDlg.Show();
            }
            else
            {
                Window1 objWindow1 = new Window1();
                objWindow1.Show();
            }
        }
    }
}
