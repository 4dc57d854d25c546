using System;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// What the import worker (PriorYearData.PopulateImportedDataInSheet) is given: the sheets to fill, the sheets whose user labels
    /// and serial notes are taken too, whether the whole workbook is imported and whether the data is the prior year's
    /// </summary>
    internal class ImportPriorYearArgs
    {
        #region Properties

        public bool flagImportAll = false;
        public bool flagImportPrior = false;
        public List<string> sheetsForData = new List<string>();
        /// <summary>
        /// Copied when the args are created, so later changes to PriorYearData._NewSheets do not
        /// reach a worker already given these args.
        /// </summary>
        public List<string> sheetsForCompanyLabel = new List<string>(PriorYearData._NewSheets);

        /// <summary>
        /// Dates of the workbook the data was taken from, and of the workbook it goes to (a change of the filing information)
        /// </summary>
        public GroupDate OldTemplateDate = UI.Forms.EditXbrlData.oldDate;
        /// <summary>
        /// Both dates are read from EditXbrlData at construction and share its GroupDate objects.
        /// Changes to their fields show here, but reassigning the EditXbrlData fields does not.
        /// </summary>
        public GroupDate NewTemplateDate = UI.Forms.EditXbrlData.newDate;

        #endregion
    }

    /// <summary>
    /// The current and previous period of a workbook
    /// </summary>
    public class GroupDate
    {
        #region Properties

        public DateTime CurrentStartDate = DateTime.MinValue;
        public DateTime CurrentEndDate = DateTime.MinValue;
        public DateTime PreviousStartDate = DateTime.MinValue;
        public DateTime PreviousEndDate = DateTime.MinValue;

        #endregion
    }
}
