using System;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The view properties of the layouts of one sheet (its ELR part), kept while the workbook's data is moved and read back by
    /// the import to lay the sheet out again
    /// </summary>
    public class LayoutCustomPropertiesElr
    {
        public string ElrPart = string.Empty;
        /// <summary>
        /// One entry per layout on the sheet; starts empty so readers can iterate without a null
        /// check.
        /// </summary>
        public List<LayoutCustomProperties> layoutCustomProperties = new List<LayoutCustomProperties>();
    }
}
