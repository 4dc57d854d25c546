/*
 * Holds one table cell's settings for LayoutTaxonomy.FormatRange. TableFormat picks the styling
 * branch, Formula is extended with the cell's row or column, EnumValue feeds list validation, and
 * Unit and Scale are applied when set.
 */
using braroMex.braroMexCore.Classes;
using Microsoft.Office.Interop.Excel;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    public class TableCell
    {
        string format;
        string formula;
        int row;
        string column;
        List<string> enumValue;
        string unit;
        string scale;

        /// <summary>
        /// Expected values are "Abstract", "Date", "Decimal", "Percentage", "String" and "List",
        /// matched exactly.
        /// </summary>
        public string TableFormat
        {
            get
            {
                return format;
            }
            set
            {
                format = value;
            }
        }
        public string Formula
        {
            get
            {
                return formula;
            }
            set
            {
                formula = value;
            }
        }
        public int Row
        {
            get
            {
                return row;
            }
            set
            {
                row = value;
            }
        }
        public string Column
        {
            get
            {
                return column;
            }
            set
            {
                column = value;
            }
        }
        /// <summary>
        /// Must not be null when TableFormat is "List", because FormatRange joins it with commas.
        /// </summary>
        public List<string> EnumValue
        {
            get
            {
                return enumValue;
            }
            set
            {
                enumValue = value;
            }
        }
        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }
        public string Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
            }
        }
        public TableCell()
        {
        }

    }
}
