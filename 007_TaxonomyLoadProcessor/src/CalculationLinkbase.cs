/*
 * Describes one calculation linkbase file: its links, role and arcrole references, namespace
 * prefixes and file names. No list is created here, so each one stays null until assigned.
 */
using System.Collections.Generic;

namespace TaxonomyLoaderProcessor
{
    public class CalculationLinkbase
    {
        public List<CalculationLink> CalculationLinks { get; set; }
        public List<RoleRef> Roles { get; set; }
        public List<ArcRoleRef> ArcRoles { get; set; }
        public List<PrefNs> XmlPrefNs { get; set; }
        public string FileName { get; set; }
        public string SchemaFileName { get; set; }
    }
}
