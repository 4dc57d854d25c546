/*
 * Pairs a ReferenceNode with an href string.
 */
namespace TaxonomyLoaderProcessor
{
  public class Reference
  {
      public ReferenceNode RfNode { get; set; }
      public string Hrefs { get; set; }
  }
}
