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

        /// <summary>
        /// Static like the rest of this state: it is shared by every EditXbrlData window and keeps
        /// its value until some code sets it again.
        /// </summary>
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

        /// <summary>
        /// The filing information switched the taxonomy (EditDataTxChange) or dropped statements (EditDataStChange) of the
        /// workbook being edited; the screen was opened to edit the data (ScopingOpenedOnEdit)
        /// </summary>
        internal static bool EditDataTxChange = false;

        internal static bool EditDataStChange = false;

        /// <summary>
        /// None of these flags is reset in this file, so a value set by an earlier import still
        /// reads true until cleared elsewhere.
        /// </summary>
        internal static bool ScopingOpenedOnEdit = false;

        /// <summary>
        /// The errors the last switch instance found in the data (null: none)
        /// </summary>
        internal static System.Collections.Generic.List<ErrorsToDisplay> _GenerateInstanceSwitchErrors = null;

        #endregion
    }
}
