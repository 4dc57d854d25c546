using System;
using System.IO;
using TaxonomyLoader;

namespace TaxonomyLoader.Tests
{
    /// <summary>
    /// Loads the tiny test taxonomy once per test class (the loader keeps the DTS in a static).
    /// </summary>
    public static class TinyTaxonomy
    {
        /// <summary>
        /// The taxonomy is read from beside the test assembly, so its files must be copied to the
        /// output folder.
        /// </summary>
        public static readonly string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Taxonomy");
        public static readonly string Entry = Path.Combine(Folder, "tiny.xsd");

        public static void Load()
        {
            new TaxonomyLoading(Folder + Path.DirectorySeparatorChar, null, null).LoadEntireTaxonomy(Entry, true, true, false);
        }

        /// <summary>A fresh folder under the temp folder, for what a test writes.</summary>
        public static string NewFolder()
        {
            // A GUID name gives each call a folder of its own, and nothing here deletes it.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TaxonomyLoader.Tests", Guid.NewGuid().ToString("N"))).FullName;
        }
    }
}
