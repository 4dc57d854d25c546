/*
 * Static fields hold the add-in's process-wide state, so forms and helpers share the same values
 * without passing them around. Nothing here sets or resets them, so each stays null, false or zero
 * until other code assigns it, and it keeps its value for the life of the process.
 */
using System.Data;

namespace braroMex.IXVIVEL.Classes
{
    /// <summary>
    /// The add-in's shared state: the workbook, the configuration objects loaded at start-up
    /// and the data of the current auto-mapping (import of a source document).
    /// </summary>
    public static class DataStructure
    {
        #region Application

        public static ThisWorkbook WORKBOOK;

        public static CustomConfigureApp CustomConfigureAppObject;

        public static TaxonomyTableXMLPath TaxonomyTableXMLPathObject;

        public static string TaxonomySelectedFilePath;

        public static TableXML TableXMLObject;

        public static string TableXMLFilePath;

        public static bool IsRetainOrder;

        #endregion

        #region Company

        public static string CompanyRegistrationNo;

        public static string CompanyName;

        #endregion

        #region Rules

        public static string CompanyRuleFileName;

        public static string SynonymRuleFileName;

        public static CompanyRuleMaster CompanyRuleMasterObject;

        public static SynonymsRuleMaster SynonymsRuleMasterObject;

        public static AllowedCharacters AllowedCharsObject;

        #endregion

        #region AutoMap

        /// <summary>
        /// These describe one import at a time; a later import overwrites them.
        /// </summary>
        public static DataSet InputDataSet;

        public static DataTable AutoMapResultTable;

        public static string ExtendedLinkID;

        public static string[] DelimitersForLabelSplitCheck;

        public static int IgnoreCharacterDifferenceOf;

        #endregion
    }
}
