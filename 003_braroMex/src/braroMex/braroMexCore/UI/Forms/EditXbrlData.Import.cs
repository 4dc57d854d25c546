using System;
using TaxonomyLoader;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// The state of an import in progress that the filing-information screen and the prior-year import share
    /// </summary>
    public partial class EditXbrlData
    {
        #region Data members

        /// <summary>
        /// The workbook is being made from an instance (its data in InsData)
        /// </summary>
        internal static bool InstancePath = false;

        internal static InstanceData InsData = null;

        /// <summary>
        /// The workbook's dates before the filing information changed, and after
        /// </summary>
        internal static GroupDate oldDate = null;

        internal static GroupDate newDate = null;

        /// <summary>
        /// The prior year is imported from the toolbox (footnotes and named cells of the sheets are kept)
        /// </summary>
        internal static bool FromToolboxPriorYear = false;

        #endregion
    }
}
