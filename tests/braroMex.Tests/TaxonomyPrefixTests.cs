using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using braroMex.braroMexCore.UI.Forms;
using Xunit;

namespace braroMex.Tests
{
    /// <summary>
    /// The extension prefix screen (menu "Taxonomy Prefix"): only 2 to 10 letters A-Z are saved, and what it saves is
    /// what the instance generation reads (GenerationDetails, kept in the workbook as FolderSettings.xml says)
    /// </summary>
    [Collection("AddIn")]
    public class TaxonomyPrefixTests
    {
        [Fact]
        public void OnlyALetterPrefixOfTwoToTenIsSavedAndTheGenerationReadsIt()
        {
            // The build output folder, which also holds the FolderSettings.xml the screen and
            // GenerationDetails use.
            string folder = Path.GetDirectoryName(new Uri(typeof(ThisWorkbook).Assembly.CodeBase).LocalPath);
            // Both statics are replaced below and restored in the finally block, so later tests in
            // the collection see the original values.
            string settings = CommonData.FolderSettingsPath;
            ApplicationConfig appConfig = CommonData._APPCONFIG;
            if (!StandInWorkbook.Get().Worksheets.Cast<Microsoft.Office.Interop.Excel.Worksheet>().Any(w => w.Name == "MainSheet"))
                StandInWorkbook.NewSheet("MainSheet");
            CommonData.FolderSettingsPath = folder + Path.DirectorySeparatorChar;
            CommonData._APPCONFIG = new ApplicationConfig();
            int messages = 0;
            // the screen tells the user why a prefix is refused: answer each message box
            Timer answer = new Timer { Interval = 50 };
            answer.Tick += (s, e) =>
            {
                // The prefix screen itself is left open; every other open form counts as one
                // refusal message.
                foreach (Form message in Application.OpenForms.Cast<Form>().Where(f => !(f is TaxPrfNs)).ToList())
                {
                    messages++;
                    message.Close();
                }
            };
            answer.Start();
            try
            {
                string before = new GenerationDetails().Prefix;
                // Refused for length (one letter), for a digit, and for '[', the character right
                // after 'Z'.
                foreach (string refused in new[] { "a", "ab1", "A[" })
                {
                    Submit(refused);
                    Assert.Equal(before, new GenerationDetails().Prefix);
                }
                // Exactly one message per refused prefix.
                Assert.Equal(3, messages);

                Submit("Acme");
                GenerationDetails read = new GenerationDetails();
                // A mixed-case prefix is saved lower-cased.
                Assert.Equal("acme", read.Prefix);
                Assert.StartsWith("http://www.acme.com/acme-", read.Namespace);
                // An accepted prefix adds no message.
                Assert.Equal(3, messages);
            }
            finally
            {
                answer.Dispose();
                CommonData.FolderSettingsPath = settings;
                CommonData._APPCONFIG = appConfig;
            }
        }

        /// <summary>
        /// Types the prefix into the screen and presses Submit
        /// </summary>
        private static void Submit(string prefix)
        {
            using (TaxPrfNs screen = new TaxPrfNs())
            {
                ((TextBox)typeof(TaxPrfNs).GetField("txtPrefix", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen)).Text = prefix;
                typeof(TaxPrfNs).GetMethod("btnSubmit_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen, new object[] { screen, EventArgs.Empty });
            }
        }
    }
}
