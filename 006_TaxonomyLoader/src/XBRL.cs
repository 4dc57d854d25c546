/*
 * Models XBRL role and arc-role references and writes them out as linkbase roleRef and arcroleRef
 * XML elements. RoleRef.GetString turns a list of role references into XML text, while
 * ArcRoleRef.GetDefinitionArcRoleString returns a fixed block for the dimensional arc roles
 * without reading any instance fields. The two classes share no state.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;

namespace TaxonomyLoader
{
    [System.SerializableAttribute()]
    public class RoleRef
    {
        private string roleUri;
        private string href;
        public string RoleUri { get => roleUri; set => roleUri = value; }
        public string Href { get => href; set => href = value; }

        /// <summary>
        /// Appends one self-closing roleRef element per list item, in list order, each followed by
        /// Environment.NewLine; an empty list yields an empty string. For example, RoleUri "r" with
        /// Href "h" gives &lt;link:roleRef roleURI="r" xlink:type="simple" xlink:href="h"/&gt; plus
        /// a newline.
        /// </summary>
        internal static string GetString(System.Collections.Generic.List<RoleRef> rfs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (RoleRef rf in rfs)
            {
                sb.Append("<link:roleRef roleURI=\"");
                sb.Append(rf.RoleUri);
                sb.Append("\" xlink:type=\"simple\" xlink:href=\"");
                sb.Append(rf.Href);
                sb.Append("\"/>");
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();           
        }
    }

    [System.SerializableAttribute()]
    public class ArcRoleRef
    {
        private string arcroleUri;
        private string href;
        public string ArcroleURI { get => arcroleUri; set => arcroleUri = value; }
        public string Href{ get => href; set => href = value; }

        /// <summary>
        /// Takes no input and returns the same five arcroleRef elements on every call, each ending
        /// in Environment.NewLine like the lines GetString produces.
        /// </summary>
        public static string GetDefinitionArcRoleString()
        {
            return
            "<link:arcroleRef arcroleURI=\"http://xbrl.org/int/dim/arcrole/all\" xlink:type=\"simple\" xlink:href=\"http://www.xbrl.org/2005/xbrldt-2005.xsd#all\"/>" + Environment.NewLine +
            "<link:arcroleRef arcroleURI=\"http://xbrl.org/int/dim/arcrole/dimension-default\" xlink:type=\"simple\" xlink:href=\"http://www.xbrl.org/2005/xbrldt-2005.xsd#dimension-default\"/>" + Environment.NewLine +
            "<link:arcroleRef arcroleURI=\"http://xbrl.org/int/dim/arcrole/dimension-domain\" xlink:type=\"simple\" xlink:href=\"http://www.xbrl.org/2005/xbrldt-2005.xsd#dimension-domain\"/>" + Environment.NewLine +
            "<link:arcroleRef arcroleURI=\"http://xbrl.org/int/dim/arcrole/domain-member\" xlink:type=\"simple\" xlink:href=\"http://www.xbrl.org/2005/xbrldt-2005.xsd#domain-member\"/>" + Environment.NewLine +
            "<link:arcroleRef arcroleURI=\"http://xbrl.org/int/dim/arcrole/hypercube-dimension\" xlink:type=\"simple\" xlink:href=\"http://www.xbrl.org/2005/xbrldt-2005.xsd#hypercube-dimension\"/>" + Environment.NewLine;
        }
    }
}
