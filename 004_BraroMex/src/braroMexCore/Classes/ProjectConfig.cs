/*
 * Loads a package's settings from the XML section stored under "ProjectConfig" through CommonData
 * and writes them back as a new document of the same shape. The constructor matches each add
 * element by its key attribute, then applies a default startup sheet and expands short culture
 * codes. WriteProjectConfig rebuilds the whole section from the current properties, re-encrypting
 * the security code. Both sides use the same key names, so a new key must be added to both.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using braroMex.IXVIVEL.Utility;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    class ProjectConfig
    {
        public string PackageName { get; set; }

        public string PackageDescription { get; set; }        

        public string PackageAuthor { get; set; }

        public string CreatedOn { get; set; }

        public string PackageVersion { get; set; }

        /// <summary>
        /// Decrypted into a SecureString on load and encrypted again on save.
        /// </summary>
        public SecureString SecurityCode { get; set; }

        public string TaxonomyPath { get; set; }

        public string PublishPath { get; set; }

        public string Culture { get; set; }

        public string Scheme { get; set; }

        public string ProjectMode { get; set; }

        public string StartupSheet { get; set; }

        public string VersionNo { get; set; }

        public string IsTriggered { get; set; }

        /// <summary>
        /// A missing key leaves its property null. An add element without a key attribute, or a
        /// matched one without a value attribute, throws. The catch logs the exception, and every
        /// property after that point stays unset.
        /// </summary>
        public ProjectConfig()
        {
            try
            {
                var resultSet = CommonData.GetXml("ProjectConfig");

                if (resultSet != null)
                {
                    PackageName = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "PackageName")?.Attribute("value").Value;

                    PackageDescription = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "PackageDescription")?.Attribute("value").Value;

                    PackageAuthor = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "PackageAuthor")?.Attribute("value").Value;

                    CreatedOn = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "CreatedOn")?.Attribute("value").Value;

                    PackageVersion = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "PackageVersion")?.Attribute("value").Value;

                    // The stored code is decrypted only when cell X1 of the MainSheet worksheet is
                    // non-empty. Otherwise a fixed code is used whatever the XML holds. If reading
                    // the sheet throws, TaxonomyPath and the later properties stay null.
                    if(!string.IsNullOrEmpty(((object)((Excel.Worksheet)CommonData._WORKBOOK.Worksheets["MainSheet"]).get_Range("X1", Type.Missing).Value2).ToNullString()))
                       SecurityCode = CommonData.ConvertToSecureString(EncryptDecrypt.Decrypt(resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "SecurityCode")?.Attribute("value").Value));
                    else
                       SecurityCode = CommonData.ConvertToSecureString("123");
                    
                    
                    TaxonomyPath = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "TaxonomyPath")?.Attribute("value").Value;

                    PublishPath = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "PublishPath")?.Attribute("value").Value;

                    Culture = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "Culture")?.Attribute("value").Value;

                    Scheme = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "Scheme")?.Attribute("value").Value;

                    ProjectMode = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "ProjectMode")?.Attribute("value").Value;

                    StartupSheet = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "StartupSheet")?.Attribute("value").Value;

                    VersionNo = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "VersionNo")?.Attribute("value").Value;

                    IsTriggered = resultSet.Root.Elements("add").FirstOrDefault(p => p.Attribute("key").Value == "IsTriggered")?.Attribute("value").Value;
                }
                else
                {
                    // With no stored section, only ProjectMode and Culture get values here. The
                    // rest stay null, apart from the StartupSheet default below.
                    ProjectMode = ProjectModeKeys.Project;                

                    Culture = CultureKeys.English;
                }
            }
            catch (Exception ex)
            {
                ApplicationLog.WriteLog(ex);
            }

            // These defaults run after the try block, so they still apply when loading stopped
            // part-way. For example, Culture "en" becomes "en-GB" and "ar" becomes "ar-AE", while
            // any other value, null included, is kept.
            if(StartupSheet == null)
                StartupSheet = "Startup";

            if (Culture == "en")
                Culture = "en-GB";

            if (Culture == "ar")
                Culture = "ar-AE";
        }

        /// <summary>
        /// Returns true once the section is passed to CommonData.SetXml, and false if any step
        /// throws. Unlike the constructor, it logs nothing.
        /// </summary>
        public bool WriteProjectConfig()
        {
            try
            {
                // Escape turns quotes, ampersands and angle brackets into entities so a value
                // cannot break the single-quoted attributes. Escape returns null for null input,
                // which concatenates as empty, so a null property is saved as value=''. It reloads
                // as an empty string, so an empty StartupSheet no longer gets the Startup default.
                string newProjectConfig = "<ProjectConfig><add key='PackageName' value='" + SecurityElement.Escape(PackageName) + "' /><add key='PackageDescription' value='" + SecurityElement.Escape(PackageDescription) + "' />" +
                                          "<add key='PackageAuthor' value='" + SecurityElement.Escape(PackageAuthor) + "' /><add key='CreatedOn' value='" + SecurityElement.Escape(CreatedOn) + "' /><add key='PackageVersion' value='" + SecurityElement.Escape(PackageVersion) + "' />" +
                                          "<add key='SecurityCode' value='" + SecurityElement.Escape(EncryptDecrypt.Encrypt(CommonData.SecureStringToString(SecurityCode))) + "' /><add key='TaxonomyPath' value='" + SecurityElement.Escape(TaxonomyPath) + "' /><add key='PublishPath' value='" + SecurityElement.Escape(PublishPath) + "' />" +
                                          "<add key='Culture' value='" + SecurityElement.Escape(Culture) + "' /><add key='Scheme' value='" + SecurityElement.Escape(Scheme) + "' /><add key='ProjectMode' value='" + SecurityElement.Escape(ProjectMode) + "' />" +
                                          "<add key='StartupSheet' value='" + SecurityElement.Escape(StartupSheet) + "' /><add key='VersionNo' value='"+ SecurityElement.Escape(VersionNo) +"' /><add key='IsTriggered' value='"+SecurityElement.Escape(IsTriggered)+"' /></ProjectConfig>";

                // Malformed text fails to parse here and returns false instead of being stored.
                var newProjectConfigDoc = XDocument.Parse(newProjectConfig);

                CommonData.SetXml("ProjectConfig", newProjectConfigDoc);

               return true;
            }
            catch
            {
                return false;
            }            
        }
    }
}
