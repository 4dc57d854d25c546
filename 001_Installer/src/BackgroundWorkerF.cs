/*
 * Wraps BackgroundWorker so progress can be reported as a double. The exact value is kept for
 * GetExactPercentage, a rounded integer goes to the base event, and the owning ProcessDlg is asked
 * to refresh its layout.
 */
using System;
using System.ComponentModel;
namespace CyreLix
{
    public class BackgroundWorkerF : BackgroundWorker
    {
        public BackgroundWorkerF(ProcessDlg objProcessDlg)
        {
            m_parentForm = objProcessDlg;
        }
        double m_totalPercentage;
        ProcessDlg m_parentForm = null;
        public void ReportProgress(double percentageProgress)
        {
            try
            {
                m_totalPercentage = percentageProgress;
                // Convert rounds to the nearest even integer, so 42.5 reports 42 and 43.5 reports
                // 44.
                int percent = Convert.ToInt16(m_totalPercentage);
                ProgressChangedEventArgs changedEventargs = new ProgressChangedEventArgs(percent, null);

                base.ReportProgress(percent);
                m_parentForm.UpdateLayout();
            }
            catch
            {
            }
        }

        public double GetExactPercentage()
        {
            return m_totalPercentage;
        }



    }
}
