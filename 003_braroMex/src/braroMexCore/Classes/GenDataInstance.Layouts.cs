using System;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    partial class GenDataInstance
    {
        /// <summary>
        /// The layout view properties per sheet of the workbook whose data is moved (null when none is kept): the import lays
        /// the sheets out again with them
        /// </summary>
        public static List<LayoutCustomPropertiesElr> lytElrProperties = null;
    }
}
