/*
 * Holds the display settings of one table cell: format name, formula, position, allowed list
 * values, unit and scale. PrimaryElement.GetTableCellDetail sets the format, and for some types
 * also the unit, scale and list values. Any property that is not set stays null, or 0 for Row.
 */
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    public class TableCell
    {
        private string tableFormat;

        public string TableFormat
        {
            get { return tableFormat; }
            set { tableFormat = value; }
        }
        private string formula;

        public string Formula
        {
            get { return formula; }
            set { formula = value; }
        }

        private int row;

        public int Row
        {
            get { return row; }
            set { row = value; }
        }
        private string column;

        public string Column
        {
            get { return column; }
            set { column = value; }
        }
        /// <summary>
        /// Null unless set; boolean items get Yes and No.
        /// </summary>
        private List<string> enumValue;

        public List<string> EnumValue
        {
            get { return enumValue; }
            set { enumValue = value; }
        }
        private string unit;

        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }
        private string scale;

        public string Scale
        {
            get { return scale; }
            set { scale = value; }
        }
    }
}
