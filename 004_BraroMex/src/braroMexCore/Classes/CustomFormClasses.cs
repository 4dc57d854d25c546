/*
 * Two logic-free property holders: one pairs a sheet name and line item with a DomainElement list,
 * the other holds a date range, two flags and a sheet, column and row.
 */
using System;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{

    public class CustomFormInstr
    {

        public string SheetName { get; set; }
        /// <summary>
        /// Nothing here creates the list, so it stays null until a caller assigns one.
        /// </summary>
        public List<DomainElement> DomainList { get; set; }
        public string LineItem { get; set; }
    }

    public class UniqContext
    {

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool isStandalone { get; set; }
        public bool isConsolidated { get; set; }

        public string SheetName { get; set; }
        public string ColName { get; set; }
        public int RowNo { get; set; }
    }
}
