/*
 * Groups the calculation links of one linkbase file with its role and arc-role references, its
 * namespace prefixes, and the names of the file and its schema.
 */
using System;
using System.Collections.Generic;

namespace TaxonomyLoader
{
    [Serializable]
    public class CalculationLinkbase
    {

        private List<CalculationLink> calculationLinks; 
        private List<RoleRef> roles;
        private List<ArcRoleRef> arcRoles;
        private List<PrefNs> xmlPrefNs;

        public List<CalculationLink> CalculationLinks { get { return this.calculationLinks; } set { this.calculationLinks = value; } }
        public List<RoleRef> Roles { get { return this.roles; } set { this.roles = value; } }
        public List<ArcRoleRef> ArcRoles { get { return this.arcRoles; } set { this.arcRoles = value; } }
        public List<PrefNs> XmlPrefNs { get { return this.xmlPrefNs; } set { this.xmlPrefNs = value; } }
        public string FileName { get; set; }
        public string SchemaFileName { get; set; }
        /// <summary>
        /// The constructor leaves all four lists null, so whoever loads the file must assign them
        /// before adding to them.
        /// </summary>
        public CalculationLinkbase() { 
        }
    }
}
