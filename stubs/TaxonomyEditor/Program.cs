// Stands in for the outside "Advanced Taxonomy Editor" program (Taxonomy Editor.exe), which cannot be had.
// The add-in starts it as  FolderSettingsPath\AdvancedTaxonomyEditor\Taxonomy Editor.exe "<entry schema>" "1".
using System;
using System.IO;
using System.Windows.Forms;

namespace TaxonomyEditor
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length == 0)
            {
                MessageBox.Show("Usage: \"Taxonomy Editor.exe\" \"<entry schema>\" [\"1\"]", "Taxonomy Editor");
                return 1;
            }
            string entry = Path.GetFullPath(args[0]);
            // The second argument: the add-in always passes "1" from its "Advanced Taxonomy Viewer" menu item and
            // nothing in the project says what it means. Read as "open for viewing": this stand-in accepts any value
            // and always shows the schema read-only (it never edits or saves a taxonomy).
            string mode = args.Length > 1 ? args[1] : "1";
            if (!File.Exists(entry))
            {
                MessageBox.Show("The taxonomy schema was not found:\n" + entry, "Taxonomy Editor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 2;
            }
            Application.Run(new EditorForm(entry, mode));
            return 0;
        }
    }
}
