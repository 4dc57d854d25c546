using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace braroMex.braroMexCore.UI.Dialogs
{
    /// <summary>
    /// Dialogs the add-in opens from Excel can come up behind the Excel window. BringWindowToFront is called just
    /// before such a dialog is shown: it waits in the background for the top-level window with the dialog's title
    /// and brings it to the front.
    /// </summary>
    public static class BringExcelToFront
    {
        #region Fields

        private const int WaitStepMilliseconds = 100;
        private const int MaxWaitSteps = 50;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        #endregion

        #region Methods

        /// <summary>
        /// Brings the window titled windowTitle to the front as soon as it is open (waits up to five seconds)
        /// </summary>
        public static void BringWindowToFront(string windowTitle)
        {
            // The wait runs on its own thread because the caller goes straight on to ShowDialog,
            // which blocks until the dialog closes. Polling on the caller's thread would finish
            // before the window exists.
            Thread waiter = new Thread(() => WaitAndActivate(windowTitle));
            // As a background thread it never keeps the process alive, even while it is still
            // polling.
            waiter.IsBackground = true;
            waiter.Start();
        }

        private static void WaitAndActivate(string windowTitle)
        {
            try
            {
                // 50 steps of 100 ms give the five-second limit. If the title never appears, the
                // loop ends with nothing done.
                for (int step = 0; step < MaxWaitSteps; step++)
                {
                    // A null class name matches any class. Only top-level windows whose title
                    // equals windowTitle exactly are found, and the first one found is used.
                    IntPtr handle = FindWindow(null, windowTitle);
                    if (handle != IntPtr.Zero)
                    {
                        SetForegroundWindow(handle);
                        return;
                    }
                    Thread.Sleep(WaitStepMilliseconds);
                }
            }
            catch (DllNotFoundException)
            {
                // no Windows user interface library (not on Windows): the dialog comes up wherever the system puts it
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        #endregion
    }
}
