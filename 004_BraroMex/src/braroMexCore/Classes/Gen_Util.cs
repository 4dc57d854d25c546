using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Values of the document parsing configuration: the placeholder tags by which the cells of a layout are read
    /// (see LayoutDetails.docParseConfigurationL0Parsing)
    /// </summary>
    public static class Gen_Util
    {
        /// <summary>
        /// Only "DomainPlaceholderId" is configured, so any other key makes
        /// GetValueFromDocumentConfig return null.
        /// </summary>
        private static readonly Dictionary<string, string> documentConfig = new Dictionary<string, string>
        {
            { "DomainPlaceholderId", LayoutParsingConfiguration.Level0.Domain.Tag }
        };

        /// <summary>
        /// The configured value of the key, or null for an unknown key
        /// </summary>
        public static string GetValueFromDocumentConfig(string key)
        {
            string value;
            // A null key throws ArgumentNullException from TryGetValue instead of returning null.
            return documentConfig.TryGetValue(key, out value) ? value : null;
        }
    }
}
