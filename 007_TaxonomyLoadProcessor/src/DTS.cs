/*
 * Holds the parts of a loaded taxonomy: schemas, each kind of linkbase, label and reference data,
 * tuple child data, custom item types, the entry path and a map from prefix to namespace. The
 * class is a plain container with no behaviour beyond construction.
 */
using System.Collections.Generic;

namespace TaxonomyLoaderProcessor
{
    public class DTS
    {

        public List<TaxonomyLoaderProcessor.XsdSchema> XsdSchemas { get; set; }
        public List<TaxonomyLoaderProcessor.PresentationLinkbase> PresentationLinkbases { get; set; }
        public List<TaxonomyLoaderProcessor.DefinitionLinkbase> DefinitionLinkbases { get; set; }
        public List<TaxonomyLoaderProcessor.CalculationLinkbase> CalculationLinkbases { get; set; }
        public List<TaxonomyLoaderProcessor.LabelLinkbase> LabelLinkbases { get; set; }
        public List<TaxonomyLoaderProcessor.ReferenceLinkbase> ReferenceLinkbases { get; set; }
        public List<TaxonomyLoaderProcessor.ReferenceLinkbaseData> ReferenceLinkbaseData { get; set; }
        public List<TaxonomyLoaderProcessor.LabelLinkbaseData> LabelLinkbaseData { get; set; }
        public List<TupleChildData> TplData { get; set; }
        public List<TaxonomyLoaderProcessor.CustomItemType> CustType { get; set; }
        public string EntryPath { get; set; }
        public Dictionary<string, string> NamespacesPrefix { get; set; }

        /// <summary>
        /// Every collection starts empty, so callers can add to it straight away without null
        /// checks. EntryPath is the only property left null.
        /// </summary>
        public DTS()
        {
            XsdSchemas = new List<TaxonomyLoaderProcessor.XsdSchema>();
            PresentationLinkbases = new List<TaxonomyLoaderProcessor.PresentationLinkbase>();
            DefinitionLinkbases = new List<TaxonomyLoaderProcessor.DefinitionLinkbase>();
            CalculationLinkbases = new List<TaxonomyLoaderProcessor.CalculationLinkbase>();
            LabelLinkbases = new List<TaxonomyLoaderProcessor.LabelLinkbase>();
            ReferenceLinkbases = new List<TaxonomyLoaderProcessor.ReferenceLinkbase>();
            ReferenceLinkbaseData = new List<ReferenceLinkbaseData>();
            LabelLinkbaseData = new List<LabelLinkbaseData>();
            TplData = new List<TupleChildData>();
            NamespacesPrefix = new Dictionary<string, string>();
            CustType = new List<TaxonomyLoaderProcessor.CustomItemType>();
        }
    }
}
