using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The facts of a sheet: every filled data cell of its layouts (read by LayoutData.GetLayoutData) becomes an instance element
    /// with its context (entity, period, dimension members) and, for numbers, its unit and decimals (from the cell's scale).
    /// </summary>
    partial class GenDataInstance
    {
        #region Data members

        private readonly TaxonomyManaging txm = new TaxonomyManaging();

        #endregion

        #region Methods

        /// <summary>
        /// Adds the facts of the sheet to insd. Messages get the data errors of the cells, strErrorBuilder the failures;
        /// allDataSheetsEmpty is cleared when the sheet has a value; currentCumulate counts the facts; NamespacesUsed gets the
        /// namespaces of the elements used.
        /// </summary>
        public void FillInstanceData(Worksheet sheet, ref List<string> Messages, ref StringBuilder strErrorBuilder, ref bool allDataSheetsEmpty,
            ref double currentCumulate, ref List<string> NamespacesUsed, ref InstanceData insd, ref List<TupleInstance> tupleInstancedata)
        {
            SheetDetails sheetDetails = new SheetEditorBL().GetSheetDetails(sheet.Name, true, true);
            GenerationDetails genDetails = new GenerationDetails();
            genDetails.Identifier = GetPlaceholderValue.GetIdentifier() ?? string.Empty;
            List<Unit> units = Unit.GetUnits(true, true, true, true);
            List<ScaleDetails> scales = ScaleDetails.GetScales();
            List<string> typedDefaults = txm.GetTypedAxisDefaultLineItems();
            string dateFormat = ConfigurationManager.AppSettings["dateFormat"] ?? "dd/MM/yyyy";

            foreach (LayoutDetails lyt in sheetDetails.Layouts)
            {
                if (lyt.isTupleLayout())
                    continue;
                // the members go where the hypercube's 'all' arc puts them (GenExtension writes the same context element)
                bool inScenario = !string.IsNullOrEmpty(lyt.LayoutHycHref) && (txm.GetContextElementForHypercubeByHref(lyt.LayoutHycHref) ?? "scenario") == "scenario";
                List<ErrorsToDisplay> errors = null;
                List<LayoutCellProperties> cells = LayoutData.GetLayoutData(sheet, lyt, GetPlaceholderValue.GlobalCurrentStartDate(),
                    GetPlaceholderValue.GlobalCurrentEndDate(), GetPlaceholderValue.GlobalUnit(), GetPlaceholderValue.GlobalScale(),
                    typedDefaults, ref errors, dateFormat);
                if (errors != null)
                {
                    foreach (ErrorsToDisplay error in errors)
                        Messages.Add("Error>> " + error.errorMesg + " '" + error.lstEleLink[0].linkelementLabel + "' [" + error.lstEleLink[0].linkelementExcelAddr + "]");
                }
                foreach (LayoutCellProperties cell in cells)
                {
                    if (string.IsNullOrEmpty(cell.CellValue))
                        continue;
                    allDataSheetsEmpty = false;
                    string address = " [" + sheet.Name + ":" + cell.ColName + cell.RowNo + "]";
                    Range shown = sheet.get_Range(cell.ColName + cell.RowNo, Type.Missing);
                    if (shown.Value2 is int)
                    {
                        // an error value (#VALUE!, #DIV/0!, ...): Excel gives its code, a number that is no value
                        Messages.Add("Error>> " + InvalidValue(cell, Convert.ToString(shown.Text), null) + address);
                        continue;
                    }
                    try
                    {
                        string invalid = AddFact(cell, insd, genDetails, units, scales, NamespacesUsed, dateFormat, inScenario);
                        if (invalid != null)
                            Messages.Add("Error>> " + invalid + address);
                        else
                            currentCumulate++;
                    }
                    catch (Exception ex)
                    {
                        strErrorBuilder.Append("Error>> " + ex.Message + address).Append(Environment.NewLine);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the fact of the cell; returns the error text when the value does not fit the element's type (no fact then)
        /// </summary>
        private string AddFact(LayoutCellProperties cell, InstanceData insd, GenerationDetails genDetails, List<Unit> units, List<ScaleDetails> scales,
            List<string> namespacesUsed, string dateFormat, bool inScenario)
        {
            string href = cell.PrimaryElement.ElHref;
            XsdElement element = txm.GetElementDetailByHref(href);
            if (element == null)
                throw new Exception(LngLbl.Get("Cannot find schema element for") + " " + href);

            InstanceElement fact = new InstanceElement();
            string type = XbrlType.GetKnownBaseType(element.Type);
            string name = type.Substring(type.LastIndexOf(':') + 1).Replace("ItemType", "");
            if (XbrlType.IsNumericType(type))
            {
                decimal number;
                if (!decimal.TryParse(cell.CellValue, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    return InvalidValue(cell, cell.CellValue, element);
                Unit unit = units.Find(p => string.Equals(p.UnitID, cell.Unit, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(p.UnitLabel, cell.Unit, StringComparison.OrdinalIgnoreCase));
                if (unit == null)
                    throw new Exception("the unit " + cell.Unit + " is not defined");
                if (insd.insUns.Find(p => p.Id == unit.UnitID) == null)
                    insd.insUns.Add(Unit.GetInstanceUnit(unit));
                fact.unitRef = unit.UnitID;
                ScaleDetails scale = scales.Find(p => p.ScaleID == cell.Scale || p.ScaleLabel == cell.Scale);
                decimal multiplier = scale == null ? 1 : decimal.Parse(scale.ScaleMultiplier, CultureInfo.InvariantCulture);
                // accurate to the scale, or to the decimals typed where there are more
                int typedDecimals = (int)((decimal.GetBits(number)[3] >> 16) & 0xFF);
                fact.value = (number * multiplier).ToString("0.############################", CultureInfo.InvariantCulture);
                fact.decimals = (typedDecimals - (int)Math.Round(Math.Log10((double)multiplier))).ToString(CultureInfo.InvariantCulture);
            }
            else if (name == "date")
            {
                DateTime date;
                double serial;
                if (double.TryParse(cell.CellValue, NumberStyles.Float, CultureInfo.InvariantCulture, out serial) && serial > 0 && serial < 2958466)
                    date = DateTime.FromOADate(serial);
                else if (!DateTime.TryParseExact(cell.CellValue, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    return InvalidValue(cell, cell.CellValue, element);
                fact.value = date.ToString("yyyy-MM-dd");
            }
            else if (name == "boolean")
            {
                string flag = cell.CellValue.Trim().ToLowerInvariant();
                if (flag != "true" && flag != "false" && flag != "1" && flag != "0")
                    return InvalidValue(cell, cell.CellValue, element);
                fact.value = flag;
            }
            else
            {
                fact.value = System.Security.SecurityElement.Escape(cell.CellValue);
            }

            string ns = string.Empty, elementName = string.Empty;
            txm.GetNamespaceNameForHref(href, ref ns, ref elementName);
            if (!namespacesUsed.Contains(ns))
                namespacesUsed.Add(ns);
            fact.Element = elementName;
            fact.ElementNs = ns;
            fact.ElementHref = href;
            fact.ElementId = element.Id;
            fact.ExcelAddress = cell.SheetName + "!" + cell.ColName + cell.RowNo;
            fact.contextRef = GetContext(cell, element, insd, genDetails, namespacesUsed, inScenario).Id;
            insd.insEls.Add(fact);
            return null;
        }

        private string InvalidValue(LayoutCellProperties cell, string value, XsdElement element)
        {
            return LngLbl.Get("The value for element '") + txm.GetLabelValue(cell.PrimaryElement.ElHref, cell.PrimaryElement.LabelRole) + "' "
                + LngLbl.Get("has invalid value '") + value + "'" + (element == null ? "" : ", " + LngLbl.Get("must be of type") + " " + XbrlType.GetPrefixType(element.Type));
        }

        /// <summary>
        /// The context of the cell: an existing one with the same period and members, or a new one
        /// </summary>
        private InstanceContext GetContext(LayoutCellProperties cell, XsdElement element, InstanceData insd, GenerationDetails genDetails, List<string> namespacesUsed, bool inScenario)
        {
            InstanceContext context = new InstanceContext();
            context.EntityScheme = genDetails.Scheme;
            context.EntityIdentifier = genDetails.Identifier;
            context.IsInstant = element.PeriodType == "instant";
            context.InstanceDate = cell.EndDate;
            context.PeriodStartDate = cell.StartDate;
            context.PeriodEndDate = cell.EndDate;
            foreach (DomainElement member in cell.DomainElements ?? new List<DomainElement>())
                context.explicitMembers.Add(GetMember(member.DimHref, member.DomHref, null, namespacesUsed));
            foreach (DomainElement member in cell.TypedDomainElements ?? new List<DomainElement>())
                context.explicitMembers.Add(GetMember(member.DimHref, null, member.DomHref, namespacesUsed));
            foreach (ExplicitMember member in context.explicitMembers)
                member.isScenario = inScenario;

            string key = ContextKey(context);
            InstanceContext existing = insd.insCtxs.Find(p => ContextKey(p) == key);
            if (existing != null)
                return existing;
            context.Id = "c" + (insd.insCtxs.Count + 1);
            insd.insCtxs.Add(context);
            return context;
        }

        private ExplicitMember GetMember(string dimensionHref, string domainHref, string typedValue, List<string> namespacesUsed)
        {
            ExplicitMember member = new ExplicitMember();
            string ns = string.Empty, name = string.Empty;
            txm.GetNamespaceNameForHref(dimensionHref, ref ns, ref name);
            member.DimensionHref = dimensionHref;
            member.DimensionNs = ns;
            member.Dimension = name;
            member.DimensionId = dimensionHref.ElementId();
            if (typedValue == null)
            {
                txm.GetNamespaceNameForHref(domainHref, ref ns, ref name);
                member.DomainHref = domainHref;
                member.DomainNs = ns;
                member.Domain = name;
                member.DomainId = domainHref.ElementId();
            }
            else
            {
                XsdElement dimension = txm.GetElementDetailByHref(dimensionHref);
                txm.GetNamespaceNameForHref(dimension.TypedDomainRef, ref ns, ref name);
                member.TypedDtNs = ns;
                member.TypedDtName = name;
                member.TypedDomian = typedValue;
            }
            if (!namespacesUsed.Contains(ns))
                namespacesUsed.Add(ns);
            return member;
        }

        private static string ContextKey(InstanceContext context)
        {
            string period = context.IsInstant ? context.InstanceDate.ToString("yyyy-MM-dd")
                : context.PeriodStartDate.ToString("yyyy-MM-dd") + "/" + context.PeriodEndDate.ToString("yyyy-MM-dd");
            return period + "|" + string.Join("|", context.explicitMembers.Select(p => (p.isScenario ? "s:" : "") + p.DimensionHref + "=" + (p.DomainHref ?? p.TypedDomian)).OrderBy(p => p));
        }

        #endregion
    }
}
