/*
 * Holds everything loaded for one taxonomy set: the parsed schemas, each kind of linkbase, the
 * extracted label and reference data, tuple child data, custom item types, the entry path and a
 * namespace-to-prefix map. It is marked serializable, so the whole set can be persisted or copied
 * as one object graph.
 */
using System;
using System.Collections.Generic;

namespace TaxonomyLoader
{
    [Serializable]
    public class DTS
    {
        public List<XsdSchema> XsdSchemas { get; set; }
        public List<PresentationLinkbase> PresentationLinkbases { get; set; }
        public List<DefinitionLinkbase> DefinitionLinkbases { get; set; }
        public List<CalculationLinkbase> CalculationLinkbases { get; set; }
        public List<LabelLinkbase> LabelLinkbases { get; set; }
        public List<ReferenceLinkbase> ReferenceLinkbases { get; set; }
        public List<ReferenceLinkbaseData> ReferenceLinkbaseData { get; set; }
        public List<LabelLinkbaseData> LabelLinkbaseData { get; set; }
        public List<TupleChildData> TplData {get;set;}
        public List<CustomItemType> CustType { get; set; }
        public string EntryPath { get; set; }
        public Dictionary<string, string> NamespacesPrefix { get; set; }

        /// <summary>
        /// Every collection starts empty rather than null, so loaders can call Add straight away.
        /// EntryPath is the only property left null until a caller sets it.
        /// </summary>
        public DTS()
        {
            XsdSchemas = new List<XsdSchema>();
            PresentationLinkbases = new List<PresentationLinkbase>();
            DefinitionLinkbases = new List<DefinitionLinkbase>();
            CalculationLinkbases = new List<CalculationLinkbase>();
            LabelLinkbases = new List<LabelLinkbase>();
            ReferenceLinkbases = new List<ReferenceLinkbase>();
            ReferenceLinkbaseData = new List<ReferenceLinkbaseData>();
            LabelLinkbaseData = new List<LabelLinkbaseData>();
            TplData = new List<TupleChildData>();
            NamespacesPrefix = new Dictionary<string, string>();
            CustType = new List<CustomItemType>();
        }
    }

   
}
