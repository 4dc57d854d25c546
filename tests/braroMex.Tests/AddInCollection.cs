using Xunit;

namespace braroMex.Tests
{
    /// <summary>
    /// The add-in keeps its workbook and the loaded taxonomy in statics: its tests run one after another.
    /// </summary>
    [CollectionDefinition("AddIn", DisableParallelization = true)]
    public class AddInCollection
    {
    }
}
