/*
 * Extension helpers that cut hrefs and role URIs down to short identifiers.
 */
using System;
using System.Linq;

namespace TaxonomyLoader
{
    public static class ExtensionMethods
    {
        public static string ElId(this string href)
        {
            string strRes = href;
            if (href != null)
            {
                // Keeps the text after the first '#': "a.xsd#x_y" gives "x_y".
                if (href.Contains('#'))
                {
                    strRes = href.Split('#')[1];
                }
                else
                {
                    // Otherwise a prefixed name such as "p:x" becomes "p_x".
                    strRes = href.Replace(':', '_');
                }
            }
            return strRes;

        }
        public static string RoleUriPart(this string extLink)
        {
            string[] strArray = extLink.Split('/');
            extLink = strArray[strArray.Length - 1];
            return extLink;
        }
    }
}
