/*
 * Represents an XLink locator whose href is reduced to a bare file name plus fragment when
 * assigned, and turns a list of locators back into link:loc XML text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TaxonomyLoader
{
    [Serializable]
    public class Locator
    {
        private string _href;
        public string Href
        {
            get
            {
                return _href;
            }
            set
            {
                // Because the setter normalizes, Href never holds a folder path, so locators that
                // reach the same file through different folders end up with equal Href strings.
                _href = ResolveHref(value);
            }
        }
        public string Label { get; set; }

        /// <summary>
        /// Resolves different types of href to the form file.xsd#Identifier
        /// </summary>
        /// <param name="href"></param>
        /// <returns></returns>
        public static string ResolveHref(string href)
        {
            // Example: for "..\\base/sub/a.xsd#item" the fragment is "item", the last backslash
            // segment is "base/sub/a.xsd", and the last slash segment is "a.xsd", giving
            // "a.xsd#item"; any text after a second '#' is dropped.
            string[] hrefParts = href.Split('#');
            string[] fileParts = hrefParts[0].Split('\\');
            string fileName = fileParts[fileParts.Length - 1];

            fileParts = fileName.Split('/');
            fileName = fileParts[fileParts.Length - 1];
            return fileName + "#" + hrefParts[1];
        }

        internal static string GetString(List<Locator> locs)
        {
            StringBuilder sb = new StringBuilder();
            // Emits one self-closing link:loc element per locator, each followed by a newline; an
            // empty list yields an empty string.
            foreach (Locator l in locs)
            {
                sb.Append("<link:loc xlink:type=\"locator\" xlink:href=\"");
                sb.Append(l.Href);
                sb.Append("\" xlink:label=\"");
                sb.Append(l.Label);
                sb.Append("\"/>");
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }




    }
}
