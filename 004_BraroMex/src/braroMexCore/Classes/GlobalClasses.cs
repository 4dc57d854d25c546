using System;
using System.Linq;
using System.Xml.Linq;

namespace braroMex.braroMexCore.Classes
{
    #region Startup Element Codes

    /// <summary>
    /// This is an information class to store all hard coded startup element
    /// keys
    /// </summary>
    public class StartupElementKeys
    {
        /// <summary>
        /// Key "_IsRestated"
        /// </summary>
        public const string _IsRestated = "_IsRestated";

        /// <summary>
        /// Key "_NatureofReport"
        /// </summary>
        public const string _NatureofReport = "_NatureofReport";

        /// <summary>
        /// Key "_IsFirstyrIPO"
        /// </summary>
        public const string _IsFirstyrIPO = "_IsFirstyrIPO";

        /// <summary>
        /// Key "_CurrTaxonomyVersion"
        /// </summary>
        public const string _CurrTaxonomyVersion = "_CurrTaxonomyVersion";

        /// <summary>
        /// Key "CurrentStartDate"
        /// </summary>
        public const string CurrentStartDate = "CurrentStartDate";

        /// <summary>
        /// Key "CurrentEndDate"
        /// </summary>
        public const string CurrentEndDate = "CurrentEndDate";

        /// <summary>
        /// Key "PreviousStartDate"
        /// </summary>
        public const string PreviousStartDate = "PreviousStartDate";

        /// <summary>
        /// Key "PreviousEndDate"
        /// </summary>
        public const string PreviousEndDate = "PreviousEndDate";

        /// <summary>
        /// Key "GlobalScale"
        /// </summary>
        public const string GlobalScale = "GlobalScale";

        /// <summary>
        /// Key "GlobalUnit"
        /// </summary>
        public const string GlobalUnit = "GlobalUnit";

        /// <summary>
        /// Key "IdentifierCell";
        /// </summary>
        public const string IdentifierCell = "IdentifierCell";

        /// <summary>
        /// Key "TaxonomyVersion_ElementName"
        /// </summary>
        public const string TaxonomyVersion_ElementName = "TaxonomyVersion";

        /// <summary>
        /// Key "UploadUsername"
        /// </summary>
        public const string UploadUsername = "UploadUsername";

        /// <summary>
        /// This method returns element name for the given key from
        /// XML 
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetElementNameForStartupKey(string key)
        {
            // The settings file is loaded and parsed from disk on every call. The path is plain
            // concatenation, so FolderSettingsPath must end with a directory separator.
            XDocument doc = XDocument.Load(CommonData.FolderSettingsPath + "StartupElements.xml");
            foreach (XElement item in doc.Root.Elements("element"))
            {
                // Every element entry needs a key attribute, because a missing one makes Attribute
                // return null and the lookup throws. The comparison is exact and case-sensitive,
                // and the first match wins.
                if (item.Attribute("key") .Value== key)
                {
                    return item.Attribute("name") .Value;
                }
            }
            // Null when no entry has the key, so callers must handle it.
            return null;
        }
    }

    #endregion
}
