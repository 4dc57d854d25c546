using System;
using System.Windows.Forms;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// The jobs that take an argument (the prior-year import's ImportPriorYearArgs) and the progress they report: SetActionName
    /// names the step under way, _bgWorker keeps the percentage done and moves the bar
    /// </summary>
    public partial class ProgressForm
    {
        public delegate void FuncDelegate(object args);

        #region Data members

        public ProgressWorker _bgWorker;

        #endregion

        /// <summary>
        /// The job and its argument are wrapped into a parameterless job, so the main constructor
        /// runs it the same way.
        /// </summary>
        public ProgressForm(FuncDelegate work, object args, string actionName, string title, string message, string caption)
            : this(delegate { work(args); }, actionName, title, message, caption)
        {
            // Only this constructor makes _bgWorker; a window made with a VoidDelegate leaves it
            // null.
            _bgWorker = new ProgressWorker(this);
        }

        #region Methods

        public void SetActionName(string actionName)
        {
            lblAction.Text = actionName;
            // Refresh paints the step name at once, since the job holds the UI thread.
            lblAction.Refresh();
        }

        #endregion

        /// <summary>
        /// The percentage a job has done, shown on the window's bar
        /// </summary>
        public class ProgressWorker
        {
            private readonly ProgressForm form;
            private double percentage = 0;

            public ProgressWorker(ProgressForm form)
            {
                this.form = form;
            }

            public double GetExactPercentage()
            {
                return percentage;
            }

            public void ReportProgress(double percentage)
            {
                // Kept within 0..100: 104.7 becomes 100 and -3 becomes 0; 42.9 is kept exactly but
                // shown on the bar as 42.
                this.percentage = Math.Max(0, Math.Min(100, percentage));
                form.progressBar.Value = (int)this.percentage;
                // DoEvents lets the window repaint while the job holds the UI thread, and also
                // lets other queued events run at this point.
                Application.DoEvents();
            }
        }
    }
}
