/*
 * Holds date-related data. TemplateDateInfo copies six period boundaries (current, previous and
 * the one before that) from GetPlaceholderValue when it is constructed. RestatementInfo pairs
 * restated start/end dates, kept as strings in StartDateEndDate, with instance contexts.
 */
using System;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    class TemplateDateInfo
    {
        public DateTime CurrentStartDate { get; set; }
        public DateTime CurrentEndDate { get; set; }
        public DateTime PreviousStartDate { get; set; }
        public DateTime PreviousEndDate { get; set; }
        public DateTime Prev2PrevStartDate { get; set; }
        public DateTime Prev2PrevEndDate { get; set; }
        /// <summary>
        /// The six DateTime values are read once here, so later changes to the GetPlaceholderValue
        /// results do not reach an existing instance.
        /// </summary>
        public TemplateDateInfo()
        {
            CurrentStartDate = Classes.GetPlaceholderValue.GlobalCurrentStartDate();
            CurrentEndDate = Classes.GetPlaceholderValue.GlobalCurrentEndDate();
            PreviousStartDate = Classes. GetPlaceholderValue.GlobalPreviousStartDate();
            PreviousEndDate = Classes.GetPlaceholderValue.GlobalPreviousEndDate();
            Prev2PrevStartDate = Classes.GetPlaceholderValue.GlobalPreviousToPreviousStartDate();
            Prev2PrevEndDate = Classes.GetPlaceholderValue.GlobalPreviousToPreviousEndDate();
        }
    }

    class RestatementInfo
    {
        public List<StartDateEndDate> RestatedDates { get; set; }
        public List<TaxonomyLoader.InstanceContext> ContextInfo { get; set; }
        /// <summary>
        /// Only RestatedDates is created here, and ContextInfo stays null until a caller assigns
        /// it.
        /// </summary>
        public RestatementInfo()
        {
            RestatedDates = new List<StartDateEndDate>();
        }
    }

    class StartDateEndDate
    {
        /// <summary>
        /// Dates are kept as unparsed strings, so no format is checked on assignment.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }

}
