using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using TaxonomyLoader;
using braroMex.IXVIVEL.Utility;
using braroMex.IXVIVEL.Classes;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Reads what an instance says about itself (taxonomy, periods, filing information) and moves its contexts to the periods
    /// of the workbook it is imported into
    /// </summary>
    internal class PriorYearDataHelper
    {
        #region Declarations

        private static readonly XNamespace XbrliNs = "http://www.xbrl.org/2003/instance";
        private static readonly XNamespace LinkNs = "http://www.xbrl.org/2003/linkbase";
        private static readonly XNamespace XlinkNs = "http://www.w3.org/1999/xlink";
        private TaxonomyManaging txm = new TaxonomyManaging();

        #endregion

        #region Taxonomy of the instance

        /// <summary>
        /// Finds the instance among the given files (an .xml holding an xbrl root), gives its path and the schema it refers to
        /// (taxUrl), and returns the taxonomy version: the value it reports for the startup key _CurrTaxonomyVersion, else the
        /// namespace of that schema
        /// </summary>
        public string GetTaxonomyVersionFromInstance(string[] insPaths, out string instancePath, out string taxUrl)
        {
            instancePath = string.Empty;
            taxUrl = string.Empty;
            foreach (string path in insPaths)
            {
                // Only existing .xml files are considered. A file that fails to load is logged and
                // skipped. The first file with an xbrli:xbrl root is taken and the rest are
                // ignored.
                if (string.IsNullOrEmpty(path) || !File.Exists(path) || !path.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                    continue;
                XDocument doc = null;
                try
                {
                    doc = XDocument.Load(path);
                }
                catch (Exception ex)
                {
                    ApplicationLog.WriteLog(ex);
                    continue;
                }
                if (doc.Root == null || doc.Root.Name != XbrliNs + "xbrl")
                    continue;

                instancePath = path;
                XElement schemaRef = doc.Root.Element(LinkNs + "schemaRef");
                if (schemaRef != null)
                    taxUrl = (string)schemaRef.Attribute(XlinkNs + "href") ?? string.Empty;

                string versionElement = StartupElementKeys.GetElementNameForStartupKey("_CurrTaxonomyVersion");
                if (!string.IsNullOrEmpty(versionElement))
                {
                    // The fact is matched on the part of the element id after its first '_', and
                    // only among the root's direct children. For example "ab_Version" matches a
                    // local name of "Version". An id with no '_' gives IndexOf -1, and +1 makes it
                    // 0, so the whole id is matched.
                    XElement fact = doc.Root.Elements().FirstOrDefault(e => e.Name.LocalName == versionElement.Substring(versionElement.IndexOf('_') + 1));
                    if (fact != null && !string.IsNullOrEmpty(fact.Value))
                        return fact.Value.Trim();
                }
                // When no version fact is present, the schema's targetNamespace stands for the
                // version. It is empty when the schema file cannot be found.
                return GetSchemaNamespace(GetSchemaPath(path, taxUrl));
            }
            return string.Empty;
        }

        /// <summary>
        /// The schema an instance refers to: beside it, else the loaded taxonomy's entry schema of that name (an instance retained
        /// without extension refers to the taxonomy itself)
        /// </summary>
        public string GetSchemaPath(string instancePath, string taxUrl)
        {
            // An absolute taxUrl is returned as is by Path.Combine. An empty one gives the
            // instance's folder, which is not a file, so the namespace read from it comes out
            // empty.
            string beside = Path.Combine(Path.GetDirectoryName(instancePath), taxUrl);
            if (File.Exists(beside) || TaxonomyManaging._DTS == null || string.IsNullOrEmpty(TaxonomyManaging._DTS.EntryPath)
                || Path.GetFileName(TaxonomyManaging._DTS.EntryPath) != taxUrl)
                return beside;
            return TaxonomyManaging._DTS.EntryPath;
        }

        private string GetSchemaNamespace(string schemaPath)
        {
            if (!File.Exists(schemaPath))
                return string.Empty;
            XDocument xsd = XDocument.Load(schemaPath);
            // Load errors on an existing schema are not caught here and reach the caller.
            return (string)xsd.Root.Attribute("targetNamespace") ?? string.Empty;
        }

        /// <summary>
        /// Before the whole workbook is made from the instance: the taxonomy loaded must be the one the instance was made with
        /// (its schema, or the schemas that schema imports, among the loaded namespaces)
        /// </summary>
        public bool LoadTaxonomyBeforeImport(string instancePath, string taxVer, string taxUrl)
        {
            if (TaxonomyManaging._DTS == null)
            {
                MsgBox.Show(MessageResource.BP02_05_EM13, MessageBoxIcon.Error);
                return false;
            }
            // The taxonomy is accepted when the version or any namespace the schema imports is
            // among those loaded. Empty namespaces never count.
            List<string> loaded = txm.GetAllPrefixNamespaces().Values.ToList();
            List<string> named = new List<string> { taxVer };
            string schemaPath = Path.Combine(Path.GetDirectoryName(instancePath), taxUrl);
            if (File.Exists(schemaPath))
            {
                XNamespace xs = "http://www.w3.org/2001/XMLSchema";
                named.AddRange(XDocument.Load(schemaPath).Root.Elements(xs + "import").Select(i => (string)i.Attribute("namespace")));
            }
            if (!named.Any(n => !string.IsNullOrEmpty(n) && loaded.Contains(n)))
            {
                MsgBox.Show(MessageResource.BP02_05_EM13, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        #endregion

        #region Periods

        /// <summary>
        /// Asks whether the instance's data is to be taken as the prior year of this workbook: its current period must end
        /// before the workbook's current period starts
        /// </summary>
        public bool CheckImportPriorYear(ref InstanceData insData)
        {
            // An instance whose current period ends on the workbook's current start date or later
            // is rejected, the equal case included.
            DateTime insEnd = GetCurrentEndDate(insData);
            if (insEnd >= GetPlaceholderValue.GlobalCurrentStartDate())
            {
                MsgBox.Show(MessageResource.BP02_05_EM09, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The latest date of the instance's contexts: its current period's end
        /// </summary>
        public DateTime GetCurrentEndDate(InstanceData insData)
        {
            // With no contexts the result is DateTime.MinValue. Callers treat that value as "no
            // date".
            return insData.insCtxs.Select(c => c.IsInstant ? c.InstanceDate : c.PeriodEndDate).DefaultIfEmpty(DateTime.MinValue).Max();
        }

        /// <summary>
        /// Moves the contexts of the instance to the workbook's periods. A prior-year import moves all its periods by the years
        /// between its current period's end and the workbook's previous period's end (its current period becomes the workbook's
        /// previous one; its earlier periods match no column and stay unmatched); a change of the workbook's dates (old to new)
        /// moves the old current and previous periods to the new ones
        /// </summary>
        public void InstanceModifyByStartup(ref InstanceData insData, bool forPriorYear, GroupDate oldDate, GroupDate newDate)
        {
            if (forPriorYear)
            {
                DateTime insEnd = GetCurrentEndDate(insData);
                DateTime prevEnd = GetPlaceholderValue.GlobalPreviousEndDate();
                if (insEnd == DateTime.MinValue || prevEnd == DateTime.MinValue)
                    return;
                // The shift counts calendar years only. For example an instance ending 2022-03-31
                // with a workbook previous end of 2023-03-31 moves every date by +1. AddYears
                // turns 29 Feb into 28 Feb in a non-leap year.
                int years = prevEnd.Year - insEnd.Year;
                foreach (InstanceContext ctx in insData.insCtxs)
                {
                    ctx.InstanceDate = ctx.IsInstant ? ctx.InstanceDate.AddYears(years) : ctx.InstanceDate;
                    ctx.PeriodStartDate = ctx.IsInstant ? ctx.PeriodStartDate : ctx.PeriodStartDate.AddYears(years);
                    ctx.PeriodEndDate = ctx.IsInstant ? ctx.PeriodEndDate : ctx.PeriodEndDate.AddYears(years);
                }
                return;
            }
            // Maps each old workbook date to its new one. MinValue dates are skipped, and when two
            // old dates are equal the first mapping kept wins.
            Dictionary<DateTime, DateTime> shift = new Dictionary<DateTime, DateTime>();
            if (oldDate != null && newDate != null)
            {
                AddShift(shift, oldDate.CurrentStartDate, newDate.CurrentStartDate);
                AddShift(shift, oldDate.CurrentEndDate, newDate.CurrentEndDate);
                AddShift(shift, oldDate.PreviousStartDate, newDate.PreviousStartDate);
                AddShift(shift, oldDate.PreviousEndDate, newDate.PreviousEndDate);
            }
            foreach (InstanceContext ctx in insData.insCtxs)
            {
                // Instants shift by their single date. A duration shifts each end on its own, so
                // when only one end matches, only that end moves.
                if (ctx.IsInstant)
                {
                    if (shift.ContainsKey(ctx.InstanceDate))
                        ctx.InstanceDate = shift[ctx.InstanceDate];
                }
                else
                {
                    if (shift.ContainsKey(ctx.PeriodStartDate))
                        ctx.PeriodStartDate = shift[ctx.PeriodStartDate];
                    if (shift.ContainsKey(ctx.PeriodEndDate))
                        ctx.PeriodEndDate = shift[ctx.PeriodEndDate];
                }
            }
        }

        private void AddShift(Dictionary<DateTime, DateTime> shift, DateTime from, DateTime to)
        {
            if (from != DateTime.MinValue && to != DateTime.MinValue && !shift.ContainsKey(from))
                shift.Add(from, to);
        }

        /// <summary>
        /// Sets the workbook's filing information (the startup values) from the facts the instance reports for them
        /// </summary>
        public void SetCommonDataFromInstance(InstanceData insData, DateTimeFormatInfo dtfi)
        {
            Dictionary<string, string> cells = new Dictionary<string, string>
            {
                { "CurrentStartDate", CommonData._APPCONFIG.CurrentStartDate }, { "CurrentEndDate", CommonData._APPCONFIG.CurrentEndDate },
                { "PreviousStartDate", CommonData._APPCONFIG.PreviousStartDate }, { "PreviousEndDate", CommonData._APPCONFIG.PreviousEndDate }
            };
            foreach (string key in cells.Keys)
            {
                string value = GetElementValue(insData, StartupElementKeys.GetElementNameForStartupKey(key));
                DateTime date;
                // Values must parse with the caller's format (yyyy-MM-dd). An unparsable value, or
                // a key with no configured cell, is skipped.
                if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(cells[key]) || !DateTime.TryParse(value, dtfi, DateTimeStyles.None, out date))
                    continue;
                // Each configured cell has the form "Sheet!Address". The date is written as
                // dd/MM/yyyy text.
                string[] address = cells[key].Split('!');
                ((Microsoft.Office.Interop.Excel.Worksheet)CommonData._WORKBOOK.Sheets[address[0]]).get_Range(address[1]).Value2 = date.ToString("dd/MM/yyyy");
            }
            string nature = GetNatureofReportElementValue(insData);
            if (!string.IsNullOrEmpty(nature))
                CommonData._NatureofReport = nature == GroupCompanyConstant.GetInstanceValueFor(GroupCompanyConstant.Standalone) ? GroupCompanyConstant.Standalone : nature;
        }

        #endregion

        #region Filing information

        public string GetNatureofReportElementValue(InstanceData insData)
        {
            return GetElementValue(insData, StartupElementKeys.GetElementNameForStartupKey("_NatureofReport"));
        }

        private string GetElementValue(InstanceData insData, string elementId)
        {
            if (string.IsNullOrEmpty(elementId) || insData == null || insData.insEls == null)
                return string.Empty;
            // The first fact with that id wins.
            InstanceElement el = insData.insEls.Find(e => e.ElementId == elementId);
            return el == null ? string.Empty : el.value;
        }

        /// <summary>
        /// When the instance and the workbook report at the same level, the separate (company) member the import matched on the
        /// consolidation axis is taken off the contexts again
        /// </summary>
        public void ReverseSeperateMember(ref InstanceData insData)
        {
            // The setting must split on ':' into at least three parts: part 1 is the dimension and
            // part 2 the member. With fewer parts nothing is removed.
            string[] consolidated = CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':');
            if (consolidated.Length < 3)
                return;
            foreach (InstanceContext ctx in insData.insCtxs)
            {
                if (ctx.explicitMembers != null)
                    ctx.explicitMembers.RemoveAll(m => m.DimensionId == consolidated[1] && m.DomainId == consolidated[2]);
            }
        }

        #endregion
    }
}
