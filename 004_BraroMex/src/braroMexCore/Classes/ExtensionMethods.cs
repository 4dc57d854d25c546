/*
 * Provides stateless extension helpers for spreadsheet cell addresses, column letters, hrefs with
 * '#' fragments, and numeric character references for codes 128–255. Chr and Asc convert between a
 * column number and one or two letters. The address helpers split text of the "Sheet!B4" kind.
 * ReplaceHtmlEntities and PlaceHtmlEntities encode and decode the same "&#NNN;" form.
 */
using System;
using System.Linq;
using System.Text;

namespace braroMex.braroMexCore.Classes
{
    public static class ExtensionMethods
    {
        private const string alphabets = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string Na = "NA";
        private const string AmpHash = "&#";
        private const string SemiColon = ";";
        private const char Amp = '&';
        private const char SemiColonChar = ';';

        public const char Hash = '#';
        public const char Colon = ':';
        public const char UnderScore = '_';
        public const char FwSlash = '/';
        public const char Comma = ',';


        /// <summary>
        /// Upper-cases only the final character, so "abc" becomes "abC"; an empty string makes the
        /// index -1 throw IndexOutOfRangeException.
        /// </summary>
        public static string GetLastCharUpper(this string str)
        {
            char[] charArr = str.ToCharArray();
            charArr[charArr.Length - 1] = charArr[charArr.Length - 1].ToString().ToUpper().ToCharArray()[0];

            string res = new string(charArr);
            return res;
        }

        #region VB Functions

        /// <summary>
        /// Maps 1–26 to one letter and 27–700 to two letters: 27 gives "AA", 52 gives "AZ" and 700
        /// gives "ZX". Zero, negatives and anything above 700 give "NA".
        /// </summary>
        public static string Chr(this int p_intByte)
        {
            if ((p_intByte > 0) && (p_intByte <= 26))
            {
                return alphabets[p_intByte - 1].ToString();
            }
            else if ((p_intByte > 26) && (p_intByte <= 700))
            {
                int Quotient = Convert.ToInt32(Math.Floor((double)(p_intByte - 1) / 26));
                int Reminder = p_intByte % 26;

                // A remainder of 0 means the last letter is Z. For example, for 52, Quotient is
                // floor(51/26) = 1 and Reminder 0 becomes 26, giving "A" then "Z".
                if (Reminder == 0)
                {
                    Reminder = 26;
                }
                return alphabets[Quotient - 1].ToString() + alphabets[Reminder - 1].ToString();
            }
            else
            {
                return Na;
            }
        }

        /// <summary>
        /// Reverses Chr for one or two letters, ignoring case: "c" gives 3, "AA" gives 1*26+1 = 27
        /// and "ZX" gives 700. A character outside A–Z counts as 0, and null or any other length
        /// returns -1.
        /// </summary>
        public static int Asc(this string p_strChar)
        {
            if ((p_strChar != null) && (p_strChar.Length == 1))
            {
                return (alphabets.IndexOf(p_strChar, StringComparison.CurrentCultureIgnoreCase) + 1);
            }
            else if ((p_strChar != null) && (p_strChar.Length == 2))
            {
                int i = alphabets.IndexOf(p_strChar[0].ToString(), StringComparison.CurrentCultureIgnoreCase) + 1;
                int j = alphabets.IndexOf(p_strChar[1].ToString(), StringComparison.CurrentCultureIgnoreCase) + 1;

                return (i * 26) + j;
            }
            else
            {
                return -1;
            }
        }
        #endregion

        public static int GetRowFromCellAddress(this string cellAddr)
        {
            string rowNumber = string.Empty;
            bool found = false;

            // Digits count only once a letter has been seen, so "B12" gives 12 and "12" gives 0.
            // "A1B2" gives 12 because every digit after the first letter is joined.
            foreach (var c in cellAddr)
            {
                int i = c;
                if ((i >= 65 && i <= 91) || (i >= 97 && i <= 122))
                {
                    found = true;
                }

                if (!(found == false))
                {
                    if (i >= 48 && i <= 57)
                    {
                        rowNumber += c;
                    }
                }
            }

            return rowNumber == string.Empty ? 0 : Convert.ToInt32(rowNumber);
        }


        /// <summary>
        /// Joins every letter in order and skips everything else, so "AB12" gives "AB" and "123"
        /// gives an empty string.
        /// </summary>
        public static string GetColumnFromCellAddress(this string cellAddr)
        {
            string columnName = string.Empty;

            foreach (var c in cellAddr)
            {
                int i = c;
                if ((i >= 65 && i <= 91) || (i >= 97 && i <= 122))
                {
                    columnName += c;
                }
            }

            return columnName == string.Empty ? string.Empty : columnName;
        }

        /// <summary>
        /// Takes the second '_' segment of the text after the first '#', so "a.xsd#pref_Name" gives
        /// "Name". Input missing either separator gives an empty string, and so does any exception,
        /// such as the one from a null href, because it is swallowed.
        /// </summary>
        public static string GetLocatorLabelFromHref(this string href)
        {
            string[] Labelname;
            try
            {
                Labelname = href.Split('#');
                if (Labelname.Length > 1)
                {
                    Labelname = Labelname[1].Split('_');
                    if (Labelname.Length > 1)
                        return Labelname[1];
                }
            }
            catch
            {
                // Can't handle it
            }

            return string.Empty;
        }

        public static string ToNullString(this object obj)
        {
            return obj != null ? obj.ToString() : (string)null;
        }

        #region REPLACE ENTITIES
        /// <summary>
        /// Each char from 128 to 255 becomes "&amp;#", its decimal code and ';', so 'é' (233) gives
        /// "&amp;#233;". Other chars are copied, and a null str yields an empty string through the
        /// catch.
        /// </summary>
        public static string ReplaceHtmlEntities(this string str)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                for (int i = 0; i < str.Length; i++)
                {
                    int charAscii = str[i];

                    if (charAscii > 127 && charAscii < 256)
                    {
                        sb.Append(AmpHash).Append(charAscii).Append(SemiColon);
                    }
                    else
                    {
                        sb.Append(str[i]);
                    }
                }

            }
            catch
            {
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reverses ReplaceHtmlEntities, so "&amp;#233;" becomes 'é'. A reference whose number is
        /// outside 128–255 is dropped rather than copied, as is one that fails to parse, because
        /// TryParse then leaves 0.
        /// </summary>
        public static string PlaceHtmlEntities(this string str)
        {
            StringBuilder sb = new StringBuilder();
            int len;
            char RStr;
            string ASCIIStr;
            int ResultStr;

            try
            {
                len = str.Length;
                for (int i = 0; i < len; i++)
                {
                    if ((str[i] == Amp) && i != len - 1 && str[i + 1] == Hash)
                    {
                        ASCIIStr = string.Empty;
                        i = i + 2;
                        // The loop ends with i on the ';', which the for loop's increment then
                        // skips. A reference with no closing ';' runs past the end, and the catch
                        // returns only the text built before it.
                        while (str[i] != SemiColonChar)
                        {
                            ASCIIStr = ASCIIStr + str[i];
                            i = i + 1;
                        }
                        ResultStr = 1;
                        int.TryParse(ASCIIStr, out ResultStr);
                        RStr = Convert.ToChar(ResultStr);

                        if (ResultStr > 127 && ResultStr < 256)
                        {
                            sb.Append(RStr.ToString());
                        }
                    }
                    else
                    {
                        sb.Append(str[i]);
                    }
                }
            }
            catch
            {
            }

            return sb.ToString();

        }
        #endregion

        /// <summary>
        /// Returns the text after the first '#' and before any second one, so "x.xsd#p_A" gives
        /// "p_A". Without a '#', each ':' becomes '_', so "p:A" gives "p_A"; a null href returns
        /// null.
        /// </summary>
        public static string ElementId(this string href)
        {
            string res = href;
            if (href != null)
            {
                if (href.Contains(Hash))
                {
                    res = href.Split(Hash)[1];
                }
                else
                {
                    res = href.Replace(Colon, UnderScore);
                }
            }
            return res;
        }

        /// <summary>
        /// Returns the last '/'-separated segment, so "a/b/c" gives "c"; a string without '/' comes
        /// back unchanged.
        /// </summary>
        public static string ElrPart(this string extLink)
        {
            string[] parts = extLink.Split(FwSlash);
            extLink = parts[parts.Length - 1];
            return extLink;
        }

        /// <summary>
        /// Both this method and GetCellAddress split at the first '!': "Sheet1!B4" gives "Sheet1"
        /// here and "B4" there. Both return null when there is no '!'.
        /// </summary>
        public static string GetSheetName(this string address)
        {
            string result = null;
            var delimiter = '!';

            if (address.Contains(delimiter))
            {
                result = address.Substring(0, address.IndexOf(delimiter));
            }

            return result;
        }

        public static string GetCellAddress(this string address)
        {
            string result = null;
            var delimiter = '!';

            if (address.Contains(delimiter))
            {
                result = address.Substring(address.IndexOf(delimiter) + 1);
            }

            return result;
        }
    }

    public static class NewElementExtensionMethods
    {
        private const string XsdPref = ".xsd#pref_";

        /// <summary>
        /// Indicates whether this reference belongs to New Element or Existing Element
        /// </summary>
        /// <param name="Href"></param>
        /// <returns></returns>
        public static bool IsHrefNewElement(this string Href)
        {
            // Only a match at the very start counts, so "x.xsd#pref_A" gives false.
            if (Href.StartsWith(XsdPref))
            {
                return true;
            }
            return false;
        }

    }
}
