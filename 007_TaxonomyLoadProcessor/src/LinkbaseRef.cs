/*
 * Plain data holder for a linkbase reference's href, role, arcrole and title.
 */
namespace TaxonomyLoaderProcessor
{
    public class LinkbaseRef
    {
        public string Href { get; set; }
        public string Role { get; set; }
        public string ArcRole { get; set; }
        public string Title { get; set; }
    }
}
