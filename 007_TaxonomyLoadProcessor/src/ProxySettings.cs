/*
 * Holds proxy host, port and credential parts that the downloader combines into a WebProxy.
 */
namespace TaxonomyLoaderProcessor
{
    public class ProxySettings
    {
        public string server { get; set; }
        public int port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }

    }
}
