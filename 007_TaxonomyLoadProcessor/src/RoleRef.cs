/*
 * Represents a roleRef by role URI and href, and renders a list of them as roleRef elements for a
 * linkbase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TaxonomyLoaderProcessor
{
    public class RoleRef
    {
        public string RoleUri { get; set; }
        public string Href { get; set; }

        /// <summary>
        /// Emits one self-closing roleRef per entry, each on its own line. Values are appended
        /// verbatim, and an empty list yields an empty string.
        /// </summary>
        internal static string GetString(List<RoleRef> rfs)
        {
            StringBuilder S = new StringBuilder();
            foreach (RoleRef item in rfs)
            {
                S.Append("<roleRef roleURI=\"");
                S.Append(item.RoleUri);
                S.Append("\" xlink:type=\"simple\" xlink:href=\"");
                S.Append(item.Href);
                S.Append("\"/>");
                S.Append(Environment.NewLine);
            }
            return S.ToString();
        }
    }
}
