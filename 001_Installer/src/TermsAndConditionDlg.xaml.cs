/*
 * Modal dialog that shows the licence agreement RTF from the DATA folder. While it is open it
 * hides the window that opened it, and it shows that window again when Close or OK is clicked. If
 * the file is missing, nothing is loaded and the owner stays visible.
 */
using System;
using System.Text;
using System.Windows;
using System.IO;
using System.Windows.Input;

namespace CyreLix
{
    /// <summary>
    /// Interaction logic for TermsAndConditionDlg.xaml
    /// </summary>
    public partial class TermsAndConditionDlg : Window
    {
        /// <summary>
        /// Owner window that is hidden while the agreement is shown and made visible again on
        /// close.
        /// </summary>
        private Window m_wnd = null;
        public TermsAndConditionDlg(Window wnd)
        {
            InitializeComponent();
            BindEvents();
            m_wnd = wnd;

             // Built by plain concatenation with the base directory, like the config path in
             // CommonData.
             string sAppPath = AppDomain.CurrentDomain.BaseDirectory + CommonData.APPLICATIONDATAPATH + CommonData.TermsAndConditionFileName;
            
             if (File.Exists(sAppPath))
             {
                 string sTermsAndConditionText = File.ReadAllText(sAppPath);
                 // The text is turned back into bytes so that the RichTextBox can parse the stream
                 // as RTF into its current selection.
                 MemoryStream memorystream = new MemoryStream(Encoding.Default.GetBytes(sTermsAndConditionText));
                 
                 rtbTermsAndCondition.Selection.Load(memorystream, System.Windows.DataFormats.Rtf);
                 // For scroll
                 rtbTermsAndCondition.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
                 rtbTermsAndCondition.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;

                 // Hide main windows
                 m_wnd.Visibility = Visibility.Hidden;
             }
        }
        
        private void BindEvents()
        {
            lblClose.MouseDown += new MouseButtonEventHandler(lblClose_MouseDown);
            // OK shares the Close handler, so both restore the owner and close the dialog.
            lblOk.MouseDown += new MouseButtonEventHandler(lblClose_MouseDown);
        }

        private void lblClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Show main windows
                m_wnd.Visibility = Visibility.Visible;
                Close();
            }   
        }
    }
}
