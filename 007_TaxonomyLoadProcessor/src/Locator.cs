/*
 * Represents a loc element by href and label. Assigning Href passes the value through ResolveHref,
 * and GetString renders a list of locators as loc elements, one per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TaxonomyLoaderProcessor
{
    public class Locator
    {
        public string Href
        {
            get
            {
                return _href;
            }
            set
            {
                _href = ResolveHref(value);
            }
        }
        private string _href;
        public string Label { get; set; }

        /// <summary>
        /// Remove the path from the href, keeping the file name and fragment
        /// </summary>
        /// <param name="href">href to be resolved</param>
        /// <returns>resolved href - relative</returns>
        private string ResolveHref(string href)
        {
            string[] s1 = href.Split('#');
            string[] s2 = s1[0].Split('\\');
            string s = s2[s2.Length - 1];
            s2 = s.Split('/');
            s = s2[s2.Length - 1];
            return s + "#" + s1[1];
        }

        internal static string GetString(List<Locator> locs)
        {
            StringBuilder S = new StringBuilder();
            foreach (Locator item in locs)
            {
                S.Append("<loc xlink:type=\"locator\" xlink:href=\"");
                S.Append(item.Href);
                S.Append("\" xlink:label=\"");
                S.Append(item.Label);
                S.Append("\"/>");
                S.Append(Environment.NewLine);
            }
            return S.ToString();
        }
    }
}
