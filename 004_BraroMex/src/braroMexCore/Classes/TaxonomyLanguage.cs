/*
 * Resolves display text through a resource manager over MessageResource and chooses Excel
 * horizontal alignment by taxonomy language. "ar" mirrors left and right, "en" keeps the
 * alignment, and any other language value gives left alignment.
 */
using System.Collections.Generic;
using System.Resources;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    class LngLbl
    {
        public static System.Resources.ResourceManager Rm = null;
        private static Dictionary<string, string> ShtLabs = new Dictionary<string, string>();

        public static void ReadLabels()
        {
            Rm = new System.Resources.ResourceManager(typeof(MessageResource));
            ReadSheetLabel();
        }

        /// <summary>
        /// Returns the input string unchanged. The resource manager Rm is not consulted here.
        /// </summary>
        public static string Get(string orgStr)
        {
                return orgStr;
        }

        public static XlHAlign GetHorizontalAlignmentForLanguage (XlHAlign halign)
        {
            if (TaxonomyLoader.TaxonomyManaging.language == "ar")
            {
                if (halign == XlHAlign.xlHAlignRight)
                    return XlHAlign.xlHAlignLeft;
                else if (halign == XlHAlign.xlHAlignLeft)
                    return XlHAlign.xlHAlignRight;
                else
                    return halign;
            }
            else if (TaxonomyLoader.TaxonomyManaging.language == "en")
            {
                return halign;
            }

            // Reached for any language other than "ar" or "en", including null.
            return XlHAlign.xlHAlignLeft;
            
        }

        private static void ReadSheetLabel()
        {
        }

    }
}
