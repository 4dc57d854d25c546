using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// An error or warning found in the data of a sheet, with the cells it is about
    /// </summary>
    public class ErrorsToDisplay
    {
        #region Attributes

        /// <summary>
        /// Copied as it stands; this class neither reads nor checks the value.
        /// </summary>
        public string dispRuleId { get; set; }

        public string errorId { get; set; }

        public string errorType { get; set; }

        public string errorMesg { get; set; }

        /// <summary>
        /// One entry for each cell the error refers to.
        /// </summary>
        public List<ErrorElementLinks> lstEleLink { get; set; }

        #endregion
    }

    /// <summary>
    /// A cell an error is about: the element tagged there, its label, the value and the address ("Sheet:A1")
    /// </summary>
    public class ErrorElementLinks
    {
        #region Attributes

        public string linkelementId { get; set; }

        public string linkelementLabel { get; set; }

        public string linkelementVal { get; set; }

        /// <summary>
        /// Carries the sheet name with the cell, so the cell can be found from the link alone.
        /// </summary>
        public string linkelementExcelAddr { get; set; }

        #endregion
    }
}
