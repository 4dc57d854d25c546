using Xunit;

namespace TaxonomyLoader.Tests
{
    /// <summary>
    /// The loader keeps its DTS in statics: the classes that load it run one after another.
    /// </summary>
    [CollectionDefinition("DTS", DisableParallelization = true)]
    public class DtsCollection
    {
    }
}
