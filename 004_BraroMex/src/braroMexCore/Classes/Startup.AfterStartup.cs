using System.Windows.Forms;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.Utility;

namespace braroMex.braroMexCore.Classes
{
    internal partial class Startup
    {
        #region After the workbook's start-up

        /// <summary>
        /// The last step of the workbook's start-up: applies the scoping answers (the locked sheets hidden; period, unit,
        /// scale, restated and consolidated status into the MainSheet), or on a workbook that holds them applied (its
        /// taxonomy version cell filled: a reopened one) reads them and the statements they chose back; then loads the
        /// taxonomy they select
        /// </summary>
        public void ActionAfterStartup()
        {
            // An empty taxonomy version cell means the answers were never applied, so they are
            // written into the workbook; a filled cell means they are read back instead.
            if (ActionScopingQuestion.GetInstance().IsScopingSavedDataExist())
                LookupActionForStartup(GetPlaceholderValue.GetTaxonomyVersion() == null);

            // Read only after the lookup, because its read-back branch sets this path from the
            // project settings.
            string txPath = DataStructure.TaxonomySelectedFilePath;

            LoadTaxonomy(txPath);
        }

        /// <summary>
        /// Keeps the taxonomy path in the project settings and loads the taxonomy; the templates' screens follow
        /// (the taxonomy viewer, or in package mode the sheet selector)
        /// </summary>
        public void LoadTaxonomy(string txPath)
        {
            //Save where is the taxonomy we use into XML
            CommonData._PROJECTCONFIG.TaxonomyPath = txPath;
            // The path is saved even when blank, before the check below.
            CommonData._PROJECTCONFIG.WriteProjectConfig();
            //Fixed the Extension path. Now pointing to To-be Taxonomy
            CommonData.InstancePathForExtension = CommonData.GetPath("Taxonomy");
            if (txPath == null || txPath == "")
                MessageBox.Show("Taxonomy path blank !!");
            else
            {
                TaxonomyHelper tax = new TaxonomyHelper();
                //Load Taxonomy from Download instead of Taxonomy folder
                tax.LoadTaxonomy(txPath, CommonData.GetPath("Download"), null, true);
            }
        }

        #endregion
    }
}
