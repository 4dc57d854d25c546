using System;

namespace TaxonomyLoader
{


    #region " REFERENCE "

    /// <summary>
    /// Plain serializable holder pairing a node with its href text; nothing checks either value, so
    /// both may be null.
    /// </summary>
    [Serializable]
    public class Reference
    {
        public ReferenceNode RfNode { get; set; }

        public string Hrefs { get; set; }
    }

    #endregion

    #region " REFERENCE ARC "

    [Serializable]
    public class ReferenceArc
    {
        public string ArcRole { get; set; }

        /// <summary>
        /// From and To are plain strings; nothing here checks that they match any existing
        /// reference.
        /// </summary>
        public string From { get; set; }

        public string To { get; set; }

        /// <summary>
        /// Stored as a double, so fractional positions such as 1.5 fit between whole ones.
        /// </summary>
        public double Order { get; set; }
    }

    #endregion

    #region " REFERENCE LINKBASE "

    [Serializable]
    public class ReferenceLinkbase
    {
        public string FileName { get; set; }

        public string SchemaFileName { get; set; }

        /// <summary>
        /// No initializer, so this stays null until assigned; check before iterating.
        /// </summary>
        public System.Collections.Generic.List<Reference> References { get; set; }
    }

    #endregion

    #region " REFERENCE LINKBASE DATA "


    [Serializable]
    public class ReferenceLinkbaseData
    {
        public string xsdFile { get; set; }

        /// <summary>
        /// Also null until assigned.
        /// </summary>
        public System.Collections.Generic.List<Reference> References { get; set; }
    }

    #endregion
}
