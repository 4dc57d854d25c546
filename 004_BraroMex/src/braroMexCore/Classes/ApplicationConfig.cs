/*
 * Loads application settings from the XML document that CommonData.GetXml("AppConf") returns and
 * holds them as properties. The constructor reads each setting from an "add" element under the
 * document root, matching its "key" attribute and taking the text of its "value" attribute. Most
 * settings stay as raw strings. UseGlobalPath is parsed to a bool, eight comma-separated settings
 * become string lists, and the password value goes through EncryptDecrypt.Decrypt and then
 * CommonData.ConvertToSecureString. All reading happens once, in the constructor, and the class
 * has no way to read the document again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Security;


namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Has no access modifier, so it is internal to its assembly. Every property has a public
    /// setter, so callers can overwrite a loaded value after construction.
    /// </summary>
    class ApplicationConfig
    {
        public string DefaultNamespace { get; set; }
        public string UseLogin { get; set; }
        public string UseProxy { get; set; }
        public string ProxyServer { get; set; }
        public string ProxyPort { get; set; }
        public string Username { get; set; }
        /// <summary>
        /// Holds the decrypted password as a SecureString rather than a plain string. It is the
        /// only setting not stored as the text read from the document.
        /// </summary>
        public SecureString Password { get; set; }
        public string Domain { get; set; }
        public string Version { get; set; }
        public string AppDesc { get; set; }
        public string PublisherUrl { get; set; }
        public string DeveloperUrl { get; set; }
        public string GlobalUnit { get; set; }
        public string ViewGlobalUnit { get; set; }
        public string GlobalScale { get; set; }
        public string ViewGlobalScale { get; set; }
        public string GlobalUnitScale { get; set; }
        public string CurrentStartDate { get; set; }
        public string CurrentEndDate { get; set; }
        public string PreviousStartDate { get; set; }
        public string PreviousEndDate { get; set; }
        public string IdentifierCell { get; set; }
        public string LanguageCell { get; set; }
        public string PrevToPrevStartDate { get; set; }
        public string PrevToPrevEndDate { get; set; }
        public string RestatedStatus { get; set; }
        public string ConsolidatedStatus { get; set; }
        public string RestatedDimDom { get; set; }
        public string NatureOfReportConsolidated { get; set; }
        public string NatureOfReportStandalone { get; set; }
        public string DefaultHypercubeCons { get; set; }
        public string DefaultHypercubeRes { get; set; }

        public string IsFormulaProcessor { get; set; }
        public string DefaultPrefix { get; set; }
        public string DefaultScheme { get; set; }

        public string GlobalPath { get; set; }

        /// <summary>
        /// The only setting parsed to a bool. It stays false when the document is null, because the
        /// constructor then assigns nothing.
        /// </summary>
        public bool UseGlobalPath { get; set; }

        public string IPOStatus { get; set; }
        public string TaxonomyVersion { get; set; }
        public string ScaleElementId { get; set; }
        public string MandatoryExtendedlinkAsPerScopingQuestion { get; set; }
        public string MandatoryExtendedlinkAsPerScopingQuestionRemove { get; set; }
        public string RoleUrisToDelete { get; set; }
        /// <summary>
        /// These eight lists are filled by splitting their setting on commas. They stay null when
        /// the document could not be loaded, so callers must handle null as well as empty entries.
        /// </summary>
        public List<string> MandatoryDefinitionRoles { get; set; }
        public List<string> DurationPreviousElements { get; set; }
        public List<string> OnlyCompanyElr { get; set; }
        public List<string> NegatedDomainMember { get; set; }
        public List<string> ShowPreconditionOnce { get; set; }
        public List<string> ShowPreconditionFromOutput { get; set; }
        public List<string> ShowPreconditionWithValue { get; set; }
        public List<string> ExcludeComparativeElement { get; set; }

        public string GenuineHeader { get; set; }
        public string ErrorHeader { get; set; }
        public string PortalErrorHeader { get; set; }
        public string PortalGEroor { get; set; }
        public string PortalPError { get; set; }
        public string PortalNoerror { get; set; }

        public string UploadUsername { get; set; }
        public string UploadEmail { get; set; }

        /// <summary>
        /// Populates every property from the configuration document in a single pass. The
        /// constructor either sets every property or, if one lookup fails, throws before returning,
        /// so no half-built instance reaches the caller.
        /// </summary>
        public ApplicationConfig()
        {
            // GetXml is called with the fixed name "AppConf". A null result is the only case the
            // constructor handles without a lookup.
            XDocument xmlDoc = CommonData.GetXml("AppConf");

            // When the document is null, the whole block is skipped. Strings and lists then stay
            // null and UseGlobalPath stays false, with no exception raised.
            if (xmlDoc != null)
            {
                // Every lookup follows this pattern. It scans the root's "add" children in
                // document order and takes the first whose "key" attribute equals the name exactly
                // and case-sensitively. If no key matches, First throws InvalidOperationException.
                // A matching element without a "value" attribute, or an earlier "add" element
                // without a "key" attribute, causes a NullReferenceException. With duplicate keys,
                // only the first one counts. Each property scans the children from the start
                // again.
                DefaultNamespace = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "DefaultNamespace").Attribute("value").Value;
                UseLogin = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "UseLogin").Attribute("value").Value;
                UseProxy = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "UseProxy").Attribute("value").Value;
                ProxyServer = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "ProxyServer").Attribute("value").Value;
                ProxyPort = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "ProxyPort").Attribute("value").Value;
                Username = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "Username").Attribute("value").Value;
                // The stored text is first passed to EncryptDecrypt.Decrypt, and the plain string
                // that returns is wrapped by CommonData.ConvertToSecureString. A failure in either
                // call ends construction like a missing key does.
                Password = CommonData.ConvertToSecureString(EncryptDecrypt.Decrypt(xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "Password").Attribute("value").Value));
                Domain = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "Domain").Attribute("value").Value;
                Version = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "Version").Attribute("value").Value;
                AppDesc = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "AppDesc").Attribute("value").Value;
                PublisherUrl = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "PublisherUrl").Attribute("value").Value;
                DeveloperUrl = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "DeveloperUrl").Attribute("value").Value;
                GlobalUnit = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "GlobalUnit").Attribute("value").Value;
                ViewGlobalUnit = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "ViewGlobalUnit").Attribute("value").Value;
                GlobalScale = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "GlobalScale").Attribute("value").Value;
                ViewGlobalScale = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "ViewGlobalScale").Attribute("value").Value;
                GlobalUnitScale = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "GlobalUnitScale").Attribute("value").Value;
                CurrentStartDate = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "CurrentStartDate").Attribute("value").Value;
                CurrentEndDate = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "CurrentEndDate").Attribute("value").Value;
                PreviousStartDate = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "PreviousStartDate").Attribute("value").Value;
                PreviousEndDate = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "PreviousEndDate").Attribute("value").Value;
                IdentifierCell = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "IdentifierCell").Attribute("value").Value;
                LanguageCell = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "LanguageCell").Attribute("value").Value;
                PrevToPrevStartDate = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "PrevToPrevStartDate").Attribute("value").Value;
                PrevToPrevEndDate = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "PrevToPrevEndDate").Attribute("value").Value;
                // ConsolidatedStatus is read before RestatedStatus here, the reverse of their
                // declaration order. Each lookup is independent, so the order of these assignments
                // has no effect on the values.
                ConsolidatedStatus = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "ConsolidatedStatus").Attribute("value").Value;
                RestatedStatus = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "RestatedStatus").Attribute("value").Value;
                IPOStatus = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "IPOStatus").Attribute("value").Value;
                TaxonomyVersion = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "TaxonomyVersion").Attribute("value").Value;
                ScaleElementId = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "ScaleElementId").Attribute("value").Value;
                MandatoryExtendedlinkAsPerScopingQuestion = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "MandatoryExtendedlinkAsPerScopingQuestion").Attribute("value").Value;
                MandatoryExtendedlinkAsPerScopingQuestionRemove = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "MandatoryExtendedlinkAsPerScopingQuestionRemove").Attribute("value").Value;
                RoleUrisToDelete = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "RoleUrisToDelete").Attribute("value").Value;
                RestatedDimDom = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "RestatedDimDom").Attribute("value").Value;
                NatureOfReportConsolidated = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "NatureOfReportConsolidated").Attribute("value").Value;
                NatureOfReportStandalone = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "NatureOfReportStandalone").Attribute("value").Value;
                DefaultHypercubeCons = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "DefaultHypercubeCons").Attribute("value").Value;
                DefaultHypercubeRes = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "DefaultHypercubeRes").Attribute("value").Value;
                IsFormulaProcessor = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "IsFormulaProcessor").Attribute("value").Value;
                DefaultScheme = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "DefaultScheme").Attribute("value").Value;
                DefaultPrefix = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "DefaultPrefix").Attribute("value").Value;
                GlobalPath = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "GlobalPath").Attribute("value").Value;
                // Convert.ToBoolean accepts only "true" or "false", in any letter case and
                // ignoring surrounding whitespace. Text such as "1", "yes" or an empty value
                // throws FormatException.
                UseGlobalPath = Convert.ToBoolean(xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "UseGlobalPath").Attribute("value").Value);

                // The list settings are read into a local string and then split.
                string roles = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "MandatoryDefinitionRoles").Attribute("value").Value;
                // Split(',') does not trim or drop empty parts. For example, "A, B," gives three
                // entries: "A", " B" and "". An empty value gives a list holding one empty string,
                // never an empty list.
                MandatoryDefinitionRoles = roles.Split(',').ToList();

                string durationElements = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "DurationPreviousElements").Attribute("value").Value;
                DurationPreviousElements = durationElements.Split(',').ToList();

                // The document key is "OnlyCompanyELR" in capitals, unlike the property name
                // OnlyCompanyElr. Because the match is case-sensitive, the XML must use the
                // capitalised form.
                string onlyCompanyELRs = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "OnlyCompanyELR").Attribute("value").Value;
                OnlyCompanyElr = onlyCompanyELRs.Split(',').ToList();

                string negatedDomainMember = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "NegatedDomainMember").Attribute("value").Value;
                NegatedDomainMember = negatedDomainMember.Split(',').ToList();

                string showPreconditionOnce = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "ShowPreconditionOnce").Attribute("value").Value;
                ShowPreconditionOnce = showPreconditionOnce.Split(',').ToList();

                string showPreconditionFromOutput = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "ShowPreconditionFromOutput").Attribute("value").Value;
                ShowPreconditionFromOutput = showPreconditionFromOutput.Split(',').ToList();

                string showPreconditionWithValue = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "ShowPreconditionWithValue").Attribute("value").Value;
                ShowPreconditionWithValue = showPreconditionWithValue.Split(',').ToList();

                string excludeComparativeElement = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "ExcludeComparativeElement").Attribute("value").Value;
                // This is the last of the eight comma-split lists. It follows the same rules as
                // the others: it is untrimmed, empty parts are kept, and it is set only when the
                // document loaded.
                ExcludeComparativeElement = excludeComparativeElement.Split(',').ToList();

                // The header and portal settings below are taken as plain text with no parsing.
                GenuineHeader = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "GenuineHeader").Attribute("value").Value;
                ErrorHeader = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "ErrorHeader").Attribute("value").Value;

                PortalErrorHeader = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "PortalErrorHeader").Attribute("value").Value;
                // The key strings must match these property names exactly, including their
                // spelling, for First to find them.
                PortalGEroor = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "PortalGEroor").Attribute("value").Value;
                PortalPError = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "PortalPError").Attribute("value").Value;
                PortalNoerror = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "PortalNoerror").Attribute("value").Value;

                // The two upload settings are the last lookups. Because lookups run in source
                // order, a missing key here throws only after every earlier lookup has succeeded.
                UploadUsername = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "UploadUsername").Attribute("value").Value;
                UploadEmail = xmlDoc.Root.Elements("add").First(p => p.Attribute("key").Value == "UploadEmail").Attribute("value").Value;
            }
        }
    }
}
