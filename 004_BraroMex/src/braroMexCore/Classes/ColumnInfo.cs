


/*
 * Declares two plain property holders with no behavior: one pairs a column name with its header
 * text; the other holds a row number, column name, domain member, numeric value and reported flag.
 */
using System.Web;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Core;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using TXTextControl;

namespace braroMex.braroMexCore.Classes
{
    class ColumnInfo
    {
        public string ColumnName { get; set; }
        public string ColumnHeaderText { get; set; }
    }
    class AutoCalculateDomain
    {
        public int RowNo { get; set; }
        public string ColName { get; set; }
        public string DomainMember { get; set; }
        public double Value { get; set; }
        /// <summary>
        /// Starts as false until set, like any bool auto-property.
        /// </summary>
        public bool IsReported { get; set; }
    }
}
