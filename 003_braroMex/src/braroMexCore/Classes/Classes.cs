/*
 * Placeholder describes a rectangular worksheet region that is tagged with a placeholder id such
 * as "#DOM#" or "#TABLE#" and bounded by start and end columns and rows. The instance's own id
 * changes how StartCol stores its value and decides GetLocked. The static helpers take any id
 * string and map it to a form color, a numeric worksheet color, a worksheet label or a form label.
 * Ids that a switch does not list fall to its default, which is false, Gray, 0 or an empty string.
 */
using XbrlCommon;
using XbrlTaxonomy;
using Microsoft.Office.Interop.Excel;
using XbrlInstance;
using System.Windows.Forms;

using System.Drawing;
namespace braroMex.braroMexCore.Classes
{
    public class Placeholder
    {
        public string StartCol
        {
            get { return _StCol; }
            // The setter reads PlaceholderId at the moment of assignment, so PlaceholderId must be
            // set first. If StartCol is assigned before the id becomes "#TABLE#", the value is
            // stored unshifted. A later change of the id does not go back and adjust it.
            set
            {
                // For "#TABLE#" the column is passed through Asc, lowered by one and passed back
                // through Chr, which moves the stored start one step before the given value. Every
                // other id stores the value unchanged.
                if (PlaceholderId == "#TABLE#")
                { _StCol = (ExtensionMethods.Chr((ExtensionMethods.Asc(value) - 1))); }
                else
                { _StCol = value; }
            }
        }
        public string EndCol { get; set; }
        public int StartRow { get; set; }
        public int EndRow { get; set; }
        public string PlaceholderId { get; set; }
        public bool Precedence { get; set; }

        /// <summary>
        /// This backing field stays null until StartCol is first assigned.
        /// </summary>
        private string _StCol=null;

        /// <summary>
        /// Only "#DOM#", "#GLDOM#", "#PRIM#", "#PRMUSRLBL#" and "#DIMUSRLBL#" return true. Every
        /// other id returns false, including a null or unknown id. Unlike the static helpers, this
        /// method reads the instance's own PlaceholderId.
        /// </summary>
        public bool GetLocked()
        {
            switch (PlaceholderId)
            {
                case "#DOM#":
                    return true;
                case "#DYNDOM#":
                    return false;
                case "#ENDT#":
                    return false;
                case "#EXTDOM#":
                    return false;
                case "#GLDOM#":
                    return true;
                case "#GLENDT#":
                    return false;
                case "#GLSCL#":
                    return false;
                case "#GLSTDT#":
                    return false;
                case "#GLUN#":
                    return false;
                case "#PRIM#":
                    return true;
                case "#SCL#":
                    return false;
                case "#STDT#":
                    return false;
                case "#TABLE#":
                    return false;
                case "#UN#":
                    return false;
                case "#PRMUSRLBL#":
                    return true;
                case "#DIMUSRLBL#":
                    return true;
                default:
                    return false;

            }
        }
        /// <summary>
        /// Related ids share a color. All four date ids are LightYellow, the scale and unit ids are
        /// DarkKhaki, and the dynamic and extensible domains are LightGreen. "#SERIAL#", "#TUPLE#"
        /// and the two user-label ids are not listed, so they fall to Gray.
        /// </summary>
        public static System.Drawing.Color GetColorForForm(string placeholderId)
        {
            switch (placeholderId)
            {
                case "#DOM#":
                    return System.Drawing.Color.DarkBlue;
                case "#DYNDOM#":
                    return System.Drawing.Color.LightGreen;
                case "#ENDT#":
                    return System.Drawing.Color.LightYellow;
                case "#EXTDOM#":
                    return System.Drawing.Color.LightGreen;
                case "#GLDOM#":
                    return System.Drawing.Color.DarkBlue;
                case "#GLENDT#":
                    return System.Drawing.Color.LightYellow;
                case "#GLSCL#":
                    return System.Drawing.Color.DarkKhaki;
                case "#GLSTDT#":
                    return System.Drawing.Color.LightYellow;
                case "#GLUN#":
                    return System.Drawing.Color.DarkKhaki;
                case "#PRIM#":
                    return System.Drawing.Color.LightBlue;
                case "#SCL#":
                    return System.Drawing.Color.DarkKhaki;
                case "#STDT#":
                    return System.Drawing.Color.LightYellow;
                case "#TABLE#":
                    return System.Drawing.Color.White;
                case "#UN#":
                    return System.Drawing.Color.DarkKhaki;

                default:
                    return System.Drawing.Color.Gray;
            }

        }

        /// <summary>
        /// This map covers more ids than GetColorForForm, including "#SERIAL#", "#TUPLE#" and both
        /// user-label ids. Unknown ids return 0. The numbers are grouped as follows: domain ids
        /// other than "#DYNDOM#" get 15, scale and unit ids get 12, "#TUPLE#" gets 20, and the rest
        /// get 2.
        /// </summary>
        public static int GetColorForExcel(string placeholderId)
        {
            switch (placeholderId)
            {
                case "#DOM#":
                    return 15;
                case "#DYNDOM#":
                    return 2;
                case "#ENDT#":
                    return 2;
                case "#EXTDOM#":
                    return 15;
                case "#GLDOM#":
                    return 15;
                case "#GLENDT#":
                    return 2;
                case "#GLSCL#":
                    return 12;
                case "#GLSTDT#":
                    return 2;
                case "#GLUN#":
                    return 12;
                case "#PRIM#":
                    return 2;
                case "#SCL#":
                    return 12;
                case "#STDT#":
                    return 2;
                case "#TABLE#":
                    return 2;
                case "#UN#":
                    return 12;
                case "#SERIAL#":
                    return 2;
                case "#PRMUSRLBL#":
                    return 2;
                case "#DIMUSRLBL#":
                    return 2;
                case "#TUPLE#":
                    return 20;
                default:
                    return 0;
            }

        }
        /// <summary>
        /// "#ENDT#", "#STDT#" and "#PRIM#" return an empty string, the same as an unknown id. An
        /// empty label therefore does not show whether the id was recognized. Both user-label ids
        /// share the text "Company Label".
        /// </summary>
        public static string GetLabelForExcel(string placeholderid)
        {
            switch (placeholderid)
            {
                case "#DOM#":
                    return "Domain";
                case "#DYNDOM#":
                    return "Select Domain";
                case "#EXTDOM#":
                    return "Enter Domain";
                case "#ENDT#":
                    return "";
                case "#GLDOM#":
                    return "Layout Domain";
                case "#GLENDT#":
                    return "Layout End Date";
                case "#GLSCL#":
                    return "Layout Scale";
                case "#GLSTDT#":
                    return "Layout Start Date";
                case "#GLUN#":
                    return "Layout Unit";
                case "#PRIM#":
                    return "";
                case "#SCL#":
                    return "Scale";
                case "#STDT#":
                    return "";
                case "#TABLE#":
                    return "Table";
                case "#UN#":
                    return "Unit";
                case "#SERIAL#":
                    return "Note";
                case "#PRMUSRLBL#":
                    return "Company Label";
                case "#DIMUSRLBL#":
                    return "Company Label";
                case "#TUPLE#":
                    return "Tuples";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Each "#GL…" id returns the same plural text as its non-global counterpart, for example
        /// "#GLUN#" and "#UN#" both give "Units". The label alone therefore cannot tell the two
        /// apart. "#TABLE#", "#SERIAL#" and the user-label ids fall to an empty string.
        /// </summary>
        public static string GetLabelForForm(string placeholderId)
        {
            switch (placeholderId)
            {
                case "#DOM#":
                    return "Domains";
                case "#DYNDOM#":
                    return "Dynamic Domains";
                case "#ENDT#":
                    return "End Dates";
                case "#EXTDOM#":
                    return "Extensible Domains";
                case "#GLDOM#":
                    return "Domains";
                case "#GLENDT#":
                    return "End Dates";
                case "#GLSCL#":
                    return "Scales";
                case "#GLSTDT#":
                    return "Start Dates";
                case "#GLUN#":
                    return "Units";
                case "#PRIM#":
                    return "Primary Items";
                case "#SCL#":
                    return "Scales";
                case "#STDT#":
                    return "Start Dates";
                case "#UN#":
                    return "Units";
                case "#TUPLE#":
                    return "Tuples";
                default:
                    return "";

            }
        }

        /// <summary>
        /// Only the four domain ids, "#DOM#", "#DYNDOM#", "#EXTDOM#" and "#GLDOM#", return true.
        /// The comparison is exact and case-sensitive, so a null, lower-case or unknown id returns
        /// false.
        /// </summary>
        public static bool CanPlaceholderMultiOccurInLayoutRegion(string plcId)
        {
            if (plcId == "#DOM#" ||
                plcId == "#DYNDOM#" ||
                plcId == "#EXTDOM#" ||
                plcId == "#GLDOM#"
                )
                return true;
            else
                return false;
        }

    }


}
