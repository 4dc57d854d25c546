/*
 * Describes a placeholder area on a sheet by start and end column letters and rows, tagged with a
 * PlaceholderTypes id, and maps ids to form and Excel presentation details. Instance members hold
 * the area and report whether it is locked. Static lookups turn an id into a form colour, an Excel
 * colour number, an Excel label, a form label or a multi-occurrence flag. Each falls back to a
 * default (false, Gray, 0 or an empty string) for unlisted ids, null included. StartCol depends on
 * PlaceholderId being set first, because table placeholders store their start column shifted one
 * column left.
 */
using System;
using System.Drawing;

namespace braroMex.braroMexCore.Classes
{
    public partial class Placeholder
    {
        /// <summary>
        /// Backing store for StartCol; stays null until StartCol is assigned.
        /// </summary>
        private string _StCol = null;

        public string StartCol
        {
            get { return _StCol; }
            // The shift reads PlaceholderId at assignment time, so an object initializer must set
            // PlaceholderId before StartCol; for a table placeholder, setting "D" stores "C", and
            // each later assignment shifts the new value again.
            set
            {
                if (PlaceholderId == PlaceholderTypes.TablePlaceholder)
                {
                    _StCol = PreviousColumn(value);
                }
                else
                {
                    _StCol = value;
                }
            }
        }
        /// <summary>
        /// Returns the column letter one to the left of col, counting in bijective base 26 where A
        /// is 1 and Z is 26: "C" gives 3, minus one is 2, back to "B"; "AA" gives 27, then 26,
        /// which converts back to "Z".
        /// </summary>
        private static string PreviousColumn(string col)
        {
            // Null or empty input comes back unchanged.
            if (string.IsNullOrEmpty(col)) return col;
            int n = 0;
            // Letters are folded to upper case first so "ab" and "AB" give the same number;
            // characters outside A to Z are not rejected and add their offset into the sum.
            foreach (char c in col.ToUpperInvariant()) n = n * 26 + (c - 'A' + 1);
            n--;
            // Column A has no left neighbour, so it, and any input whose value falls below one, is
            // returned as given.
            if (n < 1) return col;
            string result = "";
            // The decrement before each modulo maps remainders 0..25 onto A..Z; for 26, n becomes
            // 25, giving 'Z', then 25/26 is 0 and the loop ends.
            while (n > 0) { n--; result = (char)('A' + n % 26) + result; n /= 26; }
            return result;
        }
        public string EndCol { get; set; }
        public int StartRow { get; set; }
        public int EndRow { get; set; }
        /// <summary>
        /// Compared against PlaceholderTypes members, which serve as case labels and so are
        /// compile-time string constants; matching is exact and case-sensitive.
        /// </summary>
        public string PlaceholderId { get; set; }
        public bool Precedence { get; set; }
        /// <summary>
        /// Checks the place holder id and returns if its a locked place holder
        /// </summary>
        public bool GetLocked()
        {
            // Only DomainPlaceholder, GeneratedLabelDomain, PrimaryItem and TuplePlaceholder are
            // locked; every other listed id returns false, and an unlisted or null id reaches the
            // final return false.
            switch (PlaceholderId)
            {
                case PlaceholderTypes.DomainPlaceholder:
                    return true;
                case PlaceholderTypes.DynamicDomainPlaceholder:
                    return false;
                case PlaceholderTypes.EndDatePlaceholder:
                    return false;
                case PlaceholderTypes.ExtensibleDomainPlaceholder:
                    return false;
                case PlaceholderTypes.GeneratedLabelDomain:
                    return true;
                case PlaceholderTypes.GeneratedLabelEndDate:
                    return false;
                case PlaceholderTypes.GeneratedLabelScale:
                    return false;
                case PlaceholderTypes.GeneratedLabelStartDate:
                    return false;
                case PlaceholderTypes.GeneratedLabelUnit:
                    return false;
                case PlaceholderTypes.PrimaryItem:
                    return true;
                case PlaceholderTypes.Scale:
                    return false;
                case PlaceholderTypes.StartDatePlaceholder:
                    return false;
                case PlaceholderTypes.TablePlaceholder:
                    return false;
                case PlaceholderTypes.UnitPlaceholder:
                    return false;
                case PlaceholderTypes.TuplePlaceholder:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the Color corresponding at form level
        /// </summary>
        public static Color GetColorForForm(string placeholderId)
        {
            // TuplePlaceholder, SerialNoPlaceHolder, PrimaryItemLabel, DimensionLabelPlaceholder
            // and GroupHead are not listed here and fall through to Gray.
            switch(placeholderId)
            {
                case PlaceholderTypes.DomainPlaceholder:
                        // Colours are shared by kind: domain ids DarkBlue, dynamic and extensible
                        // domains LightGreen, date ids LightYellow, scale and unit ids DarkKhaki.
                        return System.Drawing.Color.DarkBlue;
                    case PlaceholderTypes.DynamicDomainPlaceholder:
                        return System.Drawing.Color.LightGreen;
                    case PlaceholderTypes.EndDatePlaceholder:
                        return System.Drawing.Color.LightYellow;
                    case PlaceholderTypes.ExtensibleDomainPlaceholder:
                        return System.Drawing.Color.LightGreen;
                    case PlaceholderTypes.GeneratedLabelDomain:
                        return System.Drawing.Color.DarkBlue;
                    case PlaceholderTypes.GeneratedLabelEndDate:
                        return System.Drawing.Color.LightYellow;
                    case PlaceholderTypes.GeneratedLabelScale:
                        return System.Drawing.Color.DarkKhaki;
                    case PlaceholderTypes.GeneratedLabelStartDate:
                        return System.Drawing.Color.LightYellow;
                    case PlaceholderTypes.GeneratedLabelUnit:
                        return System.Drawing.Color.DarkKhaki;
                    case PlaceholderTypes.PrimaryItem:
                        return System.Drawing.Color.LightBlue;
                    case PlaceholderTypes.Scale:
                        return System.Drawing.Color.DarkKhaki;
                    case PlaceholderTypes.StartDatePlaceholder:
                        return System.Drawing.Color.LightYellow;
                    case PlaceholderTypes.TablePlaceholder:
                        return System.Drawing.Color.White;
                    case PlaceholderTypes.UnitPlaceholder:
                        return System.Drawing.Color.DarkKhaki;
                }

                return System.Drawing.Color.Gray;
        }

        /// <summary>
        /// Returns an integer colour number for the Excel side rather than a Color; ids of the same
        /// kind share a number, and an unlisted id gives 0.
        /// </summary>
        public static int GetColorForExcel(string placeholderId)
        {
            // Unlike the form colour lookup, this one lists every PlaceholderTypes id used in this
            // class, including the label, serial number, tuple and group head ids.
            switch (placeholderId)
            {
                case PlaceholderTypes.DomainPlaceholder:
                    return 15;
                case PlaceholderTypes.DynamicDomainPlaceholder:
                    return 2;
                case PlaceholderTypes.EndDatePlaceholder:
                    return 2;
                case PlaceholderTypes.ExtensibleDomainPlaceholder:
                    return 15;
                case PlaceholderTypes.GeneratedLabelDomain:
                    return 15;
                case PlaceholderTypes.GeneratedLabelEndDate:
                    return 2;
                case PlaceholderTypes.GeneratedLabelScale:
                    return 12;
                case PlaceholderTypes.GeneratedLabelStartDate:
                    return 2;
                case PlaceholderTypes.GeneratedLabelUnit:
                    return 12;
                case PlaceholderTypes.PrimaryItem:
                    return 2;
                case PlaceholderTypes.Scale:
                    return 12;
                case PlaceholderTypes.StartDatePlaceholder:
                    return 2;
                case PlaceholderTypes.TablePlaceholder:
                    return 2;
                case PlaceholderTypes.UnitPlaceholder:
                    return 12;
                case PlaceholderTypes.SerialNoPlaceHolder:
                    return 2;
                case PlaceholderTypes.PrimaryItemLabel:
                    return 2;
                case PlaceholderTypes.DimensionLabelPlaceholder:
                    return 2;
                case PlaceholderTypes.TuplePlaceholder:
                    return 20;
                case PlaceholderTypes.GroupHead:
                    return 15;
            }

            return 0;
        }
        /// <summary>
        /// Gets the label for placeholder Id
        /// </summary>
        public static string GetLabelForExcel(string placeholderid)
        {
            // DomainPlaceholder, EndDatePlaceholder, PrimaryItem and StartDatePlaceholder return
            // an empty label, the same value as an unlisted id such as GroupHead, so the result
            // alone does not tell these cases apart.
            switch (placeholderid)
            {
                case PlaceholderTypes.DomainPlaceholder:
                        return String.Empty;
                    case PlaceholderTypes.DynamicDomainPlaceholder:
                        return "Select Domain";
                    case PlaceholderTypes.ExtensibleDomainPlaceholder:
                        return "Enter Domain";
                    case PlaceholderTypes.EndDatePlaceholder:
                        return string.Empty;
                    case PlaceholderTypes.GeneratedLabelDomain:
                        return "Layout Domain";
                    case PlaceholderTypes.GeneratedLabelEndDate:
                        return "Layout End Date";
                    case PlaceholderTypes.GeneratedLabelScale:
                        return "Layout Scale";
                    case PlaceholderTypes.GeneratedLabelStartDate:
                        return "Layout Start Date";
                    case PlaceholderTypes.GeneratedLabelUnit:
                        return "Layout Unit";
                    case PlaceholderTypes.PrimaryItem:
                        return string.Empty;
                    case PlaceholderTypes.Scale:
                        return "Scale";
                    case PlaceholderTypes.StartDatePlaceholder:
                        return string.Empty;
                    case PlaceholderTypes.TablePlaceholder:
                        return "Table";
                    case PlaceholderTypes.UnitPlaceholder:
                        return "Unit";
                    case PlaceholderTypes.SerialNoPlaceHolder:
                        return "Note";
                    case PlaceholderTypes.PrimaryItemLabel:
                        return "Company Label";
                    case PlaceholderTypes.DimensionLabelPlaceholder:
                        return "Company Label";
                    case PlaceholderTypes.TuplePlaceholder:
                        return "Tuples";
                }

                return "";
        }

        /// <summary>
        /// Gets the label for placeholder Id for form
        /// </summary>
        public static string GetLabelForForm(string placeholderId)
        {
            // Form labels are plural group names; TablePlaceholder and the serial number, label
            // and group head ids are not listed and give an empty string.
            switch (placeholderId)
            {
                case PlaceholderTypes.DomainPlaceholder:
                        return "Domains";
                    case PlaceholderTypes.DynamicDomainPlaceholder:
                        return "Dynamic Domains";
                    case PlaceholderTypes.EndDatePlaceholder:
                        return "End Dates";
                    case PlaceholderTypes.ExtensibleDomainPlaceholder:
                        return "Extensible Domains";
                    case PlaceholderTypes.GeneratedLabelDomain:
                        return "Domains";
                    case PlaceholderTypes.GeneratedLabelEndDate:
                        return "End Dates";
                    case PlaceholderTypes.GeneratedLabelScale:
                        return "Scales";
                    case PlaceholderTypes.GeneratedLabelStartDate:
                        return "Start Dates";
                    case PlaceholderTypes.GeneratedLabelUnit:
                        return "Units";
                    case PlaceholderTypes.PrimaryItem:
                        return "Primary Items";
                    case PlaceholderTypes.Scale:
                        return "Scales";
                    case PlaceholderTypes.StartDatePlaceholder:
                        return "Start Dates";
                    case PlaceholderTypes.UnitPlaceholder:
                        return "Units";
                    case PlaceholderTypes.TuplePlaceholder:
                        return "Tuples";

                }

                return "";
        }

        /// <summary>
        /// Can the given placeholder be placed multiple times in a fab layout region.
        /// </summary>
        public static bool CanPlaceholderMultiOccurInLayoutRegion(string plcId)
        {
            // True only for the four domain ids (plain, dynamic, extensible and generated label);
            // every other id, null included, gives false.
            return (plcId == PlaceholderTypes.DomainPlaceholder || plcId == PlaceholderTypes.DynamicDomainPlaceholder || plcId == PlaceholderTypes.ExtensibleDomainPlaceholder
                        || plcId == PlaceholderTypes.GeneratedLabelDomain);
        }

    }
}
