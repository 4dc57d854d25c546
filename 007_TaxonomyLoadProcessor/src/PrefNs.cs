/*
 * Pairs a namespace prefix with its namespace URI.
 */
namespace TaxonomyLoaderProcessor
{
    public class PrefNs
    {
        public string Pref { get; set; }
        public string Namesp { get; set; }
    }
}
