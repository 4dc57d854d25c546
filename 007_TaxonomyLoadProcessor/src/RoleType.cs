/*
 * Describes custom role types and renders a schema's xsd:annotation block. The block holds
 * linkbaseRef entries for up to four linkbase files, followed by one link:roleType per role, with
 * its definition and usedOn list. WriteDefinitionLinkbase adds RoleType objects to such lists, or
 * extends existing ones, by filling RoleUri, Id, Definition and UsedOn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TaxonomyLoaderProcessor
{
    public class RoleType
    {
        /// <summary>
        /// UsedOn starts as an empty list so callers can add to it without a null check. A role
        /// with no uses renders no usedOn elements.
        /// </summary>
        public RoleType()
        {
            this.UsedOn = new List<string>();
        }

        public string RoleUri { get; set; }
        public string Id { get; set; }
        public string Definition { get; set; }
        public List<string> UsedOn { get; set; }

        /// <summary>
        /// The four file names are the presentation, calculation, definition and label linkbases,
        /// written in that fixed order as linkbaseRef hrefs, and all linkbaseRefs come before any
        /// roleType.
        /// </summary>
        public static string GetAppInfoString(List<RoleType> roleTyps, string prsFilNam,string calFilNam,string defFilNam,string labFilNam)
        {
            StringBuilder appInfoString = new StringBuilder();
            appInfoString.Append("<xsd:annotation>");
            appInfoString.Append(System.Environment.NewLine);
            appInfoString.Append("<xsd:appinfo>");
            appInfoString.Append(System.Environment.NewLine);
            // Only the empty string leaves an entry out. File names are appended as given, without
            // the escaping applied to the role values below.
            if (prsFilNam != "")
            {
                appInfoString.Append("<link:linkbaseRef xlink:type=\"simple\" xlink:href=\"");
                appInfoString.Append(prsFilNam);
                appInfoString.Append("\" xlink:role=\"http://www.xbrl.org/2003/role/presentationLinkbaseRef\" xlink:arcrole=\"http://www.w3.org/1999/xlink/properties/linkbase\"/>");
                appInfoString.Append(System.Environment.NewLine);
            }
            if (calFilNam != "")
            {
                appInfoString.Append("<link:linkbaseRef xlink:type=\"simple\" xlink:href=\"");
                appInfoString.Append(calFilNam);
                appInfoString.Append("\" xlink:role=\"http://www.xbrl.org/2003/role/calculationLinkbaseRef\" xlink:arcrole=\"http://www.w3.org/1999/xlink/properties/linkbase\"/>");
                appInfoString.Append(System.Environment.NewLine);
            }
            if (defFilNam != "")
            {
                appInfoString.Append("<link:linkbaseRef xlink:type=\"simple\" xlink:href=\"");
                appInfoString.Append(defFilNam);
                appInfoString.Append("\" xlink:role=\"http://www.xbrl.org/2003/role/definitionLinkbaseRef\" xlink:arcrole=\"http://www.w3.org/1999/xlink/properties/linkbase\"/>");
                appInfoString.Append(System.Environment.NewLine);
            }
            if (labFilNam != "")
            {
                appInfoString.Append("<link:linkbaseRef xlink:type=\"simple\" xlink:href=\"");
                appInfoString.Append(labFilNam);
                appInfoString.Append("\" xlink:role=\"http://www.xbrl.org/2003/role/labelLinkbaseRef\" xlink:arcrole=\"http://www.w3.org/1999/xlink/properties/linkbase\"/>");
                appInfoString.Append(System.Environment.NewLine);
            }
            
            foreach (RoleType roleTyp in roleTyps)
            {
                appInfoString.Append("<link:roleType roleURI=\"");
                // SecurityElement.Escape turns &, <, >, double quote and apostrophe into entities,
                // so role URIs, ids and definitions containing them still form valid attribute and
                // element text.
                appInfoString.Append(System.Security.SecurityElement.Escape(roleTyp.RoleUri));
                appInfoString.Append("\" id=\"");
                appInfoString.Append(System.Security.SecurityElement.Escape(roleTyp.Id));
                appInfoString.Append("\">");
                appInfoString.Append(System.Environment.NewLine);
                appInfoString.Append("<link:definition>");
                appInfoString.Append(System.Security.SecurityElement.Escape(roleTyp.Definition));
                appInfoString.Append("</link:definition>");
                appInfoString.Append(System.Environment.NewLine);
                // Each UsedOn value gets its own element, and duplicates in the list are written
                // as they are.
                foreach (string usedOn in roleTyp.UsedOn)
                {
                    appInfoString.Append("<link:usedOn>");
                    appInfoString.Append(System.Security.SecurityElement.Escape(usedOn));
                    appInfoString.Append("</link:usedOn>");
                    appInfoString.Append(System.Environment.NewLine);
                }
                appInfoString.Append("</link:roleType>");
                appInfoString.Append(System.Environment.NewLine);
            }

            appInfoString.Append("</xsd:appinfo>");
            appInfoString.Append(System.Environment.NewLine);
            appInfoString.Append("</xsd:annotation>");
            appInfoString.Append(System.Environment.NewLine);

            return appInfoString.ToString();
        }
    }
}
