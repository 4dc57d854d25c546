using System.Collections.Generic;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.Utility
{
    /// <summary>
    /// Helpers over the Tablexml sheet catalogue
    /// </summary>
    public static class UtilSheetXml
    {
        /// <summary>
        /// The Sheet entries of the catalogue, in file order (the customization entries left out)
        /// </summary>
        public static List<TableXmlSheet> GetTableXmlSheets(TableXml tableXml)
        {
            List<TableXmlSheet> sheets = new List<TableXmlSheet>();
            // A null catalogue or null Items gives an empty list rather than null. Items of any
            // other type fail the as-cast and are skipped.
            if (tableXml == null || tableXml.Items == null)
                return sheets;
            foreach (object item in tableXml.Items)
            {
                TableXmlSheet sheet = item as TableXmlSheet;
                if (sheet != null)
                    sheets.Add(sheet);
            }
            return sheets;
        }
    }
}
