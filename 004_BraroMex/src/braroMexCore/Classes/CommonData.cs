/*
 * Holds the string constants that other code compares against and writes out: layout positions,
 * project modes, culture codes, UI link text, marker keys, date formats, validation markers and
 * group/company labels. Most members are constants or static strings. The only logic maps
 * "Standalone" to an instance label and maps a culture code.
 */
using System;
using System.Windows.Forms;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The static fields are mutable strings, not constants, so any code can reassign them.
    /// Comparisons against them depend on the values staying as shown.
    /// </summary>
    internal struct PlaceholderType
    {
        public static string Top = "Top";
        public static string Bottom = "Bottom";
        public static string Left = "Left";
        public static string Right = "Right";
        public static string Global = "Global";
    }

    internal struct ProjectModeKeys
    {
        public static string Project = "Project";
        public static string Package = "Package";
    }

    internal struct CultureKeys
    {
        /// <summary>
        /// Returns English for "en" and null for any other input, including null and other casings
        /// such as "EN".
        /// </summary>
        private static String Parse(string value)
        {
            switch (value)
            {
                case "en":
                    return English;
                default:
                    return null;
            }
        }

        public static string English = "en";
    }

    public class TextData
    {
        public const string HyplEdit = "Edit";
        public const string hyplMinTag = "Full taxonomy list - Switch to Minimum requirement list";
        public const string hyplFull = "Minimum requirement list - Switch to Full taxonomy list";
        public const string AddLabel = "Add";
        public const string DeleteLabel = "Delete";
        public const string FullView = "FullView";
        public const string MinView = "MinView";
        public const string None = "None";

        /// <summary>
        /// The marker strings such as "#INFORMATION#" are fixed tokens. Code that searches for them
        /// needs the exact characters, including the '#' delimiters.
        /// </summary>
        public static string RichTextKey = "[Text block added]";
        public static string InformationKey = "#INFORMATION#";
        public static string AutoIncrement = "#AUTOINCREMENT#";
        public static string NewElementKey = "#INSNEWEL#";
        public static string TextblockNoteAnchor = "Add Note (text block)";
        public static string DetailNoteAnchor = "Add Note (detail)";
        public static string PrimaryStatementsAnchor = "Primary Statements";
        public static string ListofNotesAnchor = "List of Notes"; 
        /// <summary>
        /// Both paths start empty and are static, so they hold a single shared value across the
        /// process until something assigns them.
        /// </summary>
        public static  string instPath = "";
        public static string PresPath ="";
        
    }

    public class DateConstant
    {
        public const string strComNewDate = "New date-New date";
        public const string strNewDate = "New date";
        public const string prevStartDt = "Previous StartDate";
        public const string prevEndDt = "Previous EndDate";
        public const string prevtoprevStdt = "PrevToPrev StartDate";
        public const string prevtoprevEnddt = "PrevToPrev EndDate";
        /// <summary>
        /// Hidden cells use day/month/year order, but instance values use year-month-day with "-"
        /// separators. Converting between them means reparsing the value, not only swapping
        /// separators.
        /// </summary>
        public const string HiddendateFormat = "dd/MM/yyyy";
        public const string GeneralCellFormt = "General";
        public const string InstanceDateFormat = "yyyy-MM-dd";
        public const string InstanceDateSeparator = "-";
    }

    public class ValidationConstant
    {
        public const string NotFound = "NotFound";
        public const string ElementToChk = "Element(s) to check";
        public const string columnP = ":P";
        /// <summary>
        /// Holds the two characters newline and carriage return as one string.
        /// </summary>
        public const string removeChars = "\n\r";
    }

    public class GroupCompanyConstant
    {
        public const string Consolidated = "Consolidated";
        public const string Standalone = "Standalone";
        public const string Restated = "Restated";
        public const string Date = "Date";
        public const string ConCustomDate = "Custom Date";
        public const string ConDimension = "Dimension";
        public const string Group = "Group";
        public const string Company = "Company";
        public const string SeparateMember = "SeparateMember";
        public const string RestatedMember = "RestatedMember";
        /// <summary>
        /// Only the exact, case-sensitive "Standalone" becomes "Company level". Every other value,
        /// such as "Consolidated" or null, is returned unchanged.
        /// </summary>
        public static string GetInstanceValueFor(string val)
        {
            return val == GroupCompanyConstant.Standalone ? "Company level" : val;
        }
    }

}
