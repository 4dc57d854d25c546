using System;
using System.Collections.Generic;

namespace TaxonomyLoader
{
    /// <summary>
    /// Holds a definition linkbase with its definition links, role references and namespace prefixes.
    /// </summary>
    [Serializable]
    public class DefinitionLinkbase
    {
        /// <summary>
        /// Gets or sets the definition links.
        /// </summary>
        /// <value>The definition links.</value>
        public List<DefinitionLink> DefinitionLinks { get; set; }

        /// <summary>
        /// Gets or sets the Roles in Definition Linkbase
        /// </summary>
        /// <value>list containing RoleRef</value>
        public List<RoleRef> Roles { get; set; }

        /// <summary>
        /// Gets or sets the arc roles.
        /// </summary>
        /// <value>The arc roles.</value>
        public List<ArcRoleRef> ArcRoles { get; set; }

        /// <summary>
        /// Gets or sets the prefix ns
        /// </summary>
        public List<PrefNs> XmlPrefNs { get; set; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the name of the schema file.
        /// </summary>
        public string SchemaFileName { get; set; }

    }
}
