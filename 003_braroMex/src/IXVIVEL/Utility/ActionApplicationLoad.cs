/*
 * Runs the workbook's startup sequence by storing the given workbook in the shared DataStructure
 * and then performing two load steps in a fixed order. The workbook is assigned before either load
 * step runs, the optional XML configuration is loaded next, and scoping information is read last.
 */
using braroMex.IXVIVEL.Classes;
using System.IO;
using System.Configuration;
using System.Windows.Forms;

namespace braroMex.IXVIVEL.Utility
{
    public static partial class ActionApplicationLoad
    {
        public static void InitialApplicationLoad(ThisWorkbook thisWorkbook)
        {
            DataStructure.WORKBOOK = thisWorkbook;
            LoadCustomConfigureAppObject();            
            LoadInitialScopingInformation();
        }

        private static void LoadCustomConfigureAppObject()
        {
            // The setting is appended directly to the startup path with no separator added. If no
            // file exists there, CustomConfigureAppObject keeps its prior value.
            var xmlFile = CommonUtil.GetApplicationStartupPath();
            xmlFile += ConfigurationSettings.AppSettings["MappingTaxonomyTableXMLFile"];
            if (File.Exists(xmlFile))
                DataStructure.CustomConfigureAppObject = ActionXMLSerializer<CustomConfigureApp>.Load(xmlFile, null);
        }

        private static void LoadInitialScopingInformation()
        {
            // Both calls go to the same GetInstance object, and scoping is read from the sheet
            // before the selected taxonomy is set.
            ActionScopingQuestion.GetInstance().GetScopingFromSheet();            
            ActionScopingQuestion.GetInstance().SetTaxonomySelectedFromObject();
        }
    }
}
