using System;
using System.IO;

namespace TaxonomyLoader.Render.IEntity
{
    /// <summary>
    /// Folders of the instance viewer: downloaded base taxonomies, unzipped uploads and the rendered object files.
    /// Each ends with a separator, as the viewer appends names to them.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Static fields, so a change made by any caller applies to the whole process; the trailing
        /// separator must be kept.
        /// </summary>
        public static string BaseTexonomyPath = Path.Combine(Path.GetTempPath(), "TaxonomyLoader", "Base") + Path.DirectorySeparatorChar;

        public static string UploadedTexonomyPath = Path.Combine(Path.GetTempPath(), "TaxonomyLoader", "Uploaded") + Path.DirectorySeparatorChar;

        public static string SobjectsPath = Path.Combine(Path.GetTempPath(), "TaxonomyLoader", "Sobjects") + Path.DirectorySeparatorChar;
    }
}
