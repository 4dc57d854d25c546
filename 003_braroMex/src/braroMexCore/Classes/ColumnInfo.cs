/*
 * Holds a column's name and its header text as two plain strings, read and written through
 * properties with no checks, so either may be null or empty.
 */
using System.Windows.Forms;
using XPPanel;

namespace braroMex.braroMexCore.Classes
{
    internal class ColumnInfo
    {
        string columnName;
        string columnHeaderText;
        public string ColumnName
        {
            get
            {  
                return columnName;
            }
            set
            {  
                columnName = value;
            }
        }

        /// <summary>
        /// Stored apart from ColumnName, so setting one never changes the other.
        /// </summary>
        public string ColumnHeaderText
        {
            get
            {  return columnHeaderText;
            
            
            }
            set
            {  columnHeaderText = value;
            
            
            }
        }  
    }
}
