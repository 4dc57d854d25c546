using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using braroMex.IXVIVEL.Utility;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The members of CommonData the 004 classes use: the state of the current report, the lists the start-up loads from the
    /// files FolderSettings.xml names (each a root element holding one element per entry), and helpers.
    /// </summary>
    partial class CommonData
    {
        #region Report state

        public static bool _IsFirstyrIPO = false;
        public static string _IsPrevIPOState = string.Empty;
        public static string _CurrTaxonomyVersion = string.Empty;
        public static string _PrevTaxonomyVersion = string.Empty;
        public static string _PrevRestated = string.Empty;
        public static string _PrevNatureofReport = string.Empty;
        public static string _CurrentYear = string.Empty;
        public static string _PreviousYear = string.Empty;

        /// <summary>
        /// Extended-link parts and sheet titles of a previous taxonomy mapped to those of the loaded one (set on a taxonomy switch)
        /// </summary>
        public static Dictionary<string, string> MappedElrParts = new Dictionary<string, string>();
        public static Dictionary<string, string> MappedTitleParts = new Dictionary<string, string>();

        /// <summary>
        /// The link data of the sheets (text blocks and detailed notes of statement lines), full view and current view
        /// </summary>
        public static Links FullViewLinkData;
        public static Links LinkElementData;
        public static bool linksAlreadyReplaced = false;

        public static MinimumTagSheets SheetMinTag;

        public static string UploadUsername = string.Empty;
        public static string UploadEmail = string.Empty;

        #endregion

        #region Lists loaded at start-up

        public static List<NoAttributes> _NOATTRIBUTES = new List<NoAttributes>();
        public static List<string> _MANDATORYELEMENT = new List<string>();
        public static List<string> _BALANCESHEETS = new List<string>();
        public static List<string> _COUNTRYELEMENT = new List<string>();
        public static List<string> _CURRENCYELEMENT = new List<string>();
        public static List<string> _DEFAULTSERIALANDCOMPANYCOLVIEWSHEETS = new List<string>();
        public static List<string> _GUIDANCENOTESELEMENT = new List<string>();
        public static List<string> _ADJUSTWIDTHSHEETS = new List<string>();
        public static List<Instructions> ElementInstruction = new List<Instructions>();

        private static List<SheetAlternate> shtAlts;

        /// <summary>
        /// The alternate sheets (SheetAlternate.xml), read on first use
        /// </summary>
        public static List<SheetAlternate> _ShtAlts
        {
            get
            {
                // Read once. Later changes to the file are not seen in this session.
                if (shtAlts == null)
                    shtAlts = SheetAlternate.GetAlternateSheets();
                return shtAlts;
            }
        }

        /// <summary>
        /// Extended links that do not take some column attributes: &lt;NoAttributes&gt;&lt;ExtendedLink Link IsDate IsRestated IsConsolidated IsCustomdate/&gt;
        /// </summary>
        public static void GetNoAttributesExtendLinksList()
        {
            _NOATTRIBUTES = new List<NoAttributes>();
            foreach (XElement xele in ListElements("NoAttributes", "ExtendedLink"))
            {
                _NOATTRIBUTES.Add(new NoAttributes
                {
                    extededLink = (string)xele.Attribute("Link"),
                    IsDate = IsTrue(xele, "IsDate"),
                    IsRestated = IsTrue(xele, "IsRestated"),
                    IsConsolidated = IsTrue(xele, "IsConsolidated"),
                    IsCustomdate = IsTrue(xele, "IsCustomdate")
                });
            }
        }

        /// <summary>
        /// Whether the extended link takes the attribute ("Date", "Restated", "Consolidated" or "Customdate")
        /// </summary>
        public static bool IsAttributeAllowed(string extendedLink, string attribute)
        {
            NoAttributes noAttr = _NOATTRIBUTES.Find(p => p.extededLink == extendedLink);
            // A link not listed, or an attribute name not in the switch below, is allowed.
            if (noAttr == null)
                return true;
            switch (attribute)
            {
                case "Date":
                    return !noAttr.IsDate;
                case "Restated":
                    return !noAttr.IsRestated;
                case "Consolidated":
                    return !noAttr.IsConsolidated;
                case "Customdate":
                    return !noAttr.IsCustomdate;
            }
            return true;
        }

        /// <summary>Mandatory elements: &lt;MandatoryElements&gt;&lt;Element Href/&gt;</summary>
        public static void GetMandatoryElementList()
        {
            _MANDATORYELEMENT = ListValues("MandatoryElements", "Element", "Href");
        }

        /// <summary>Balance sheets: the DefaultSheets entries marked IsBalaceSheet="true"</summary>
        public static void GeBalanceSheetList()
        {
            // A marked entry without LinkName adds a null to the list.
            _BALANCESHEETS = ListElements("DefaultSheets", "Sheet").Where(p => IsTrue(p, "IsBalaceSheet"))
                .Select(p => (string)p.Attribute("LinkName")).ToList();
        }

        /// <summary>Elements whose value is a country: &lt;CountryElements&gt;&lt;Element Id/&gt;</summary>
        public static void GetCountryElementList()
        {
            _COUNTRYELEMENT = ListValues("CountryElements", "Element", "Id");
        }

        /// <summary>Elements whose value is a currency: &lt;CurrencyElements&gt;&lt;Element Id/&gt;</summary>
        public static void GetCurrencyElementList()
        {
            _CURRENCYELEMENT = ListValues("CurrencyElements", "Element", "Id");
        }

        /// <summary>Sheets shown with the serial-note and company-label columns by default: &lt;DefaultSerialAndCompanyColViewSheets&gt;&lt;Sheet LinkName/&gt;</summary>
        public static void GeDefaultSerialAndCompanyColViewSheetList()
        {
            _DEFAULTSERIALANDCOMPANYCOLVIEWSHEETS = ListValues("DefaultSerialAndCompanyColViewSheets", "Sheet", "LinkName");
        }

        /// <summary>Elements with a guidance note (GuidanceNotesMapping)</summary>
        public static void GetGuidanceNotesElementId()
        {
            // Checking the key first keeps the list empty, not failing, when no mapping file is
            // configured.
            if (GetXml("GuidanceNotesMapping") == null)
            {
                _GUIDANCENOTESELEMENT = new List<string>();
                return;
            }
            _GUIDANCENOTESELEMENT = new GuidanceNotesMapping().getMappingDetails().Select(p => p.ElementId).Distinct().ToList();
        }

        /// <summary>The instructions shown on the sheets (Instructions)</summary>
        public static void GetInstructionforElementId()
        {
            ElementInstruction = GetXml("Instructions") == null ? new List<Instructions>() : Instructions.getInstructionDetails();
        }

        /// <summary>Sheets whose column widths are fitted to their content: &lt;AdjustWidthSheets&gt;&lt;Sheet LinkName/&gt;</summary>
        public static void GetAdjustWidthSheetList()
        {
            _ADJUSTWIDTHSHEETS = ListValues("AdjustWidthSheets", "Sheet", "LinkName");
        }

        private static IEnumerable<XElement> ListElements(string key, string element)
        {
            XDocument doc = GetXml(key);
            // A key missing from FolderSettings.xml, or a file that cannot be read, gives an empty
            // sequence. Only direct children of the root are read.
            return doc == null || doc.Root == null ? Enumerable.Empty<XElement>() : doc.Root.Elements(element);
        }

        private static List<string> ListValues(string key, string element, string attribute)
        {
            // Entries without the attribute are skipped rather than added as null.
            return ListElements(key, element).Where(p => p.Attribute(attribute) != null).Select(p => p.Attribute(attribute).Value).ToList();
        }

        private static bool IsTrue(XElement xele, string attribute)
        {
            // Only "true" in any letter case counts. A missing or other value is false.
            return xele.Attribute(attribute) != null && xele.Attribute(attribute).Value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Folders and files

        /// <summary>
        /// The add-in's own folder (images, tools, rules)
        /// </summary>
        public static string braroMexFolder
        {
            get { return CommonUtil.GetApplicationStartupPath(); }
        }

        /// <summary>
        /// The first file of the given name in the folder or its subfolders, or null
        /// </summary>
        public static string SearchFile(string fileName, string directoryPath)
        {
            if (string.IsNullOrEmpty(directoryPath) || !Directory.Exists(directoryPath))
                return null;
            // fileName is a search pattern, so wildcards match too. The first path the file system
            // returns is taken.
            return Directory.GetFiles(directoryPath, fileName, SearchOption.AllDirectories).FirstOrDefault();
        }

        /// <summary>
        /// After a failure naming an assembly that could not be loaded, copies that assembly from the add-in's folder
        /// to the folder the host loads from, so that the next attempt finds it
        /// </summary>
        public static void CheckAndCopyDll(string errorText)
        {
            const string marker = "Could not load file or assembly '";
            int start = errorText == null ? -1 : errorText.IndexOf(marker);
            if (start < 0)
                return;
            start += marker.Length;
            // The name ends at the first ',' or quote. For example, "Could not load file or
            // assembly 'Foo.Bar, Version=...'" gives "Foo.Bar.dll".
            int end = errorText.IndexOfAny(new[] { ',', '\'' }, start);
            // This returns when neither delimiter follows the marker (-1), or when the name would
            // be empty.
            if (end <= start)
                return;
            string dllName = errorText.Substring(start, end - start) + ".dll";
            try
            {
                string source = Path.Combine(braroMexFolder, dllName);
                string target = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllName);
                // An assembly already in the host's folder is never overwritten. A failed copy is
                // logged, not thrown.
                if (File.Exists(source) && !File.Exists(target))
                    File.Copy(source, target);
            }
            catch (Exception ex)
            {
                ApplicationLog.WriteLog(ex);
            }
        }

        #endregion

        #region Workbook

        /// <summary>
        /// Whether the start-up values (reporting period) have been saved in the workbook
        /// </summary>
        public static bool StartupDataSaved()
        {
            if (_APPCONFIG == null || string.IsNullOrEmpty(_APPCONFIG.CurrentStartDate))
                return false;
            string[] address = _APPCONFIG.CurrentStartDate.Split('!');
            try
            {
                // CurrentStartDate is expected as "Sheet!Cell". A missing sheet, a missing '!' or
                // a bad address throws and counts as not saved.
                Worksheet ws = _WORKBOOK.Sheets[address[0]] as Worksheet;
                return !string.IsNullOrEmpty(Convert.ToString(ws.get_Range(address[1], Type.Missing).Value2));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Set around LoadOptimizedSettings by the jobs that want Excel's bulk-update settings
        /// </summary>
        public static bool ApplyLoadRestoreSettings = false;

        /// <summary>
        /// Turns off screen updating, events and automatic calculation while ApplyLoadRestoreSettings is set
        /// </summary>
        public static void LoadOptimizedSettings()
        {
            if (!ApplyLoadRestoreSettings || _WORKBOOK == null)
                return;
            _WORKBOOK.Application.ScreenUpdating = false;
            _WORKBOOK.Application.EnableEvents = false;
            _WORKBOOK.Application.Calculation = XlCalculation.xlCalculationManual;
        }

        /// <summary>
        /// The user's saved portal login (UploadUsername / UploadEmail), kept in UserDetails.xml of the user's braroMex2Temp folder
        /// </summary>
        public static void ReadUserDetail()
        {
            string path = UserDetailsPath();
            // With no file the current values are kept as they are.
            if (!File.Exists(path))
                return;
            XDocument doc = XDocument.Load(path);
            // A missing attribute becomes an empty string.
            UploadUsername = (string)doc.Root.Attribute("Username") ?? string.Empty;
            UploadEmail = (string)doc.Root.Attribute("Email") ?? string.Empty;
        }

        public static void WriteUserDetails(string username, string email)
        {
            string path = UserDetailsPath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Null arguments are stored as empty strings. The folder is created first so Save does
            // not fail on a new profile.
            new XDocument(new XElement("UserDetails", new XAttribute("Username", username ?? string.Empty), new XAttribute("Email", email ?? string.Empty))).Save(path);
        }

        private static string UserDetailsPath()
        {
            return Path.Combine(Path.GetDirectoryName(ApplicationLog.LogFilePath), "UserDetails.xml");
        }

        #endregion

        #region Taxonomy

        /// <summary>
        /// The last parts of the loaded taxonomy's own label roles; replaceRolePart is set to the role URI they share
        /// (labels imported with another role base are mapped onto it)
        /// </summary>
        public static List<string> GetCustomLabelRoleElrParts(ref string replaceRolePart)
        {
            List<string> parts = new List<string>();
            if (TaxonomyManaging._DTS == null || TaxonomyManaging._DTS.LabelLinkbases == null)
                return parts;
            foreach (LabelLinkbase llb in TaxonomyManaging._DTS.LabelLinkbases)
            {
                foreach (LabelLink link in llb.LabelLinks)
                {
                    foreach (LabelArc arc in link.LabArcs)
                    {
                        // Standard XBRL 2003 roles are not the taxonomy's own and are skipped. A
                        // role without '/' has no part to take.
                        if (string.IsNullOrEmpty(arc.Role) || arc.Role.StartsWith("http://www.xbrl.org/2003/role/") || !arc.Role.Contains("/"))
                            continue;
                        string part = arc.Role.ElrPart();
                        if (!parts.Contains(part))
                            parts.Add(part);
                        // When several custom roles exist, the last arc read decides the value.
                        // With no custom role, the value passed in is left unchanged.
                        replaceRolePart = arc.Role.Substring(0, arc.Role.LastIndexOf('/') + 1);
                    }
                }
            }
            return parts;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Frees the COM objects no longer referenced (after bulk work on ranges)
        /// </summary>
        public static void GcCollect()
        {
            GC.Collect();
            // Waiting here lets the finalizers of the collected COM wrappers release their Excel
            // references before the caller goes on.
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// The project's security code as a SecureString (TaxonomyLoader's ProxySettings converts it)
        /// </summary>
        public static SecureString ConvertToSecureString(string text)
        {
            return ProxySettings.ConvertToSecureString(text ?? string.Empty);
        }

        public static string SecureStringToString(SecureString secure)
        {
            // A null SecureString gives an empty string.
            return secure == null ? string.Empty : ProxySettings.SecureStringToString(secure);
        }

        #endregion
    }
}
