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
    /// with its context (entity, period, dimension members) and, for numbers, its unit and decimals (from the cell's scale);
    /// a text block's cell gives the text kept for it, a footnote on a cell is tied to its fact, and the rows of a tuple
    /// layout become tuples.
    /// </summary>
    partial class GenDataInstance
    {
        #region Data members

        private readonly TaxonomyManaging txm = new TaxonomyManaging();
        private InstanceData insd;
        private GenerationDetails genDetails;
        private List<Unit> units;
        private List<ScaleDetails> scales;
        private List<string> namespacesUsed;
        private List<string> messages;
        private StringBuilder errorBuilder;
        private string dateFormat;

        #endregion

        #region Methods

        /// <summary>
        /// Adds the facts of the sheet to insd and its tuples to tupleInstancedata. Messages get the data errors of the cells,
        /// strErrorBuilder the failures; allDataSheetsEmpty is cleared when the sheet has a value; currentCumulate counts the
        /// facts; NamespacesUsed gets the namespaces of the elements used.
        /// </summary>
        public void FillInstanceData(Worksheet sheet, ref List<string> Messages, ref StringBuilder strErrorBuilder, ref bool allDataSheetsEmpty,
            ref double currentCumulate, ref List<string> NamespacesUsed, ref InstanceData insd, ref List<TupleInstance> tupleInstancedata)
        {
            SheetDetails sheetDetails = new SheetEditorBL().GetSheetDetails(sheet.Name, true, true);
            genDetails = new GenerationDetails();
            // GetIdentifier may give null; the entity identifier of every context is then an empty
            // string.
            genDetails.Identifier = GetPlaceholderValue.GetIdentifier() ?? string.Empty;
            units = Unit.GetUnits(true, true, true, true);
            scales = ScaleDetails.GetScales();
            List<string> typedDefaults = txm.GetTypedAxisDefaultLineItems();
            // Without the dateFormat setting, dates are read as "dd/MM/yyyy", both by LayoutData
            // and by the date facts below.
            dateFormat = ConfigurationManager.AppSettings["dateFormat"] ?? "dd/MM/yyyy";
            // The fields point at the caller's lists, so the facts, units, contexts, namespaces
            // and messages added by the helpers land there; they must be set before the first
            // layout is read.
            this.insd = insd;
            namespacesUsed = NamespacesUsed;
            messages = Messages;
            errorBuilder = strErrorBuilder;

            foreach (LayoutDetails lyt in sheetDetails.Layouts)
            {
                // A tuple layout is read row by row by AddTuples, not through LayoutData, and its
                // facts go to tupleInstancedata instead of insd.insEls.
                if (lyt.isTupleLayout())
                {
                    AddTuples(sheet, lyt, tupleInstancedata, ref allDataSheetsEmpty, ref currentCumulate);
                    continue;
                }
                // the members go where the hypercube's 'all' arc puts them; a layout without one gets GenExtension's new hypercube, in scenario
                bool inScenario = string.IsNullOrEmpty(lyt.LayoutHycHref) || (txm.GetContextElementForHypercubeByHref(lyt.LayoutHycHref) ?? "scenario") == "scenario";
                List<ErrorsToDisplay> errors = null;
                List<LayoutCellProperties> cells = LayoutData.GetLayoutData(sheet, lyt, GetPlaceholderValue.GlobalCurrentStartDate(),
                    GetPlaceholderValue.GlobalCurrentEndDate(), GetPlaceholderValue.GlobalUnit(), GetPlaceholderValue.GlobalScale(),
                    typedDefaults, ref errors, dateFormat);
                // errors stays null when LayoutData finds none.
                if (errors != null)
                {
                    foreach (ErrorsToDisplay error in errors)
                        Messages.Add("Error>> " + error.errorMesg + " '" + error.lstEleLink[0].linkelementLabel + "' [" + error.lstEleLink[0].linkelementExcelAddr + "]");
                }
                // All cells of one layout share that layout's inScenario.
                foreach (LayoutCellProperties cell in cells)
                    AddCellFact(sheet, cell, insd.insEls, inScenario, ref allDataSheetsEmpty, ref currentCumulate);
            }
        }

        /// <summary>
        /// Adds the fact of a filled cell to facts, with the footnote the cell has; false when the cell gives no fact. A text
        /// block's cell shows TextData.RichTextKey and its text is kept in the footnote store; one showing "Add Text Block"
        /// has none.
        /// </summary>
        private bool AddCellFact(Worksheet sheet, LayoutCellProperties cell, List<InstanceElement> facts, bool inScenario, ref bool allDataSheetsEmpty, ref double currentCumulate)
        {
            // With no stored footnote the value becomes null, and the empty-value check below then
            // gives no fact.
            if (cell.CellValue == TextData.RichTextKey)
                cell.CellValue = Convert.ToString(new FootNotesBL(false).GetFootNote(cell.RowNo, cell.ColName, ref sheet)?.HtmlText);
            // "Add Text Block" is the prompt an unfilled text block shows, so it counts as empty.
            if (string.IsNullOrEmpty(cell.CellValue) || cell.CellValue == "Add Text Block")
                return false;
            // Cleared before the value is checked, so a sheet holding only invalid values is still
            // not empty.
            allDataSheetsEmpty = false;
            string address = " [" + sheet.Name + ":" + cell.ColName + cell.RowNo + "]";
            Range shown = sheet.get_Range(cell.ColName + cell.RowNo, Type.Missing);
            // Value2 gives numbers as double, so an int can only be the code of an error cell.
            if (shown.Value2 is int)
            {
                // an error value (#VALUE!, #DIV/0!, ...): Excel gives its code, a number that is no value
                messages.Add("Error>> " + InvalidValue(cell, Convert.ToString(shown.Text), null) + address);
                return false;
            }
            try
            {
                // AddFact returns null on success and the error text when the value does not fit
                // the type. A missing schema element or unit throws instead and is caught below.
                string invalid = AddFact(cell, facts, inScenario);
                if (invalid != null)
                {
                    messages.Add("Error>> " + invalid + address);
                    return false;
                }
                // Counts only the facts actually added.
                currentCumulate++;
                if (CommentData.HasFootnoteComment(ref shown))
                    AddFootnote(facts[facts.Count - 1], new FootNotesBL(true).GetFootNote(cell.RowNo, cell.ColName, ref sheet));
                return true;
            }
            catch (Exception ex)
            {
                // A failing cell is skipped and the rest of the sheet goes on. The failure goes to
                // the error builder, not to Messages.
                errorBuilder.Append("Error>> " + ex.Message + address).Append(Environment.NewLine);
                return false;
            }
        }

        /// <summary>
        /// Ties the footnote's text to the fact: the fact gets an id, the footnote link a locator of it, the footnote and the arc
        /// </summary>
        private void AddFootnote(InstanceElement fact, FootNotes note)
        {
            // A footnote without text gives the fact no id and adds nothing.
            if (note == null || string.IsNullOrEmpty(note.HtmlText))
                return;
            // The ids follow the count of footnotes already in insd: with two there, the next are
            // fact_3, loc_3 and footnote_3.
            string number = (insd.insFns.Count + 1).ToString(CultureInfo.InvariantCulture);
            fact.footnoteId = "fact_" + number;
            InstanceFootNote footnote = new InstanceFootNote();
            footnote.Id = fact.footnoteId;
            footnote.FromFootnoteId = "loc_" + number;
            footnote.ToFootnoteId = "footnote_" + number;
            // Escape turns &, <, >, ' and " into XML entities.
            footnote.FootnoteText = System.Security.SecurityElement.Escape(note.HtmlText);
            insd.insFns.Add(footnote);
        }

        /// <summary>
        /// The tuples of a tuple layout: each row of its table is a tuple of the layout; a column's tuple relation (the row
        /// GetTupleRelationRow, "tuple:child tuple:...:item") says which tuple of the row takes the cell's item. A row without
        /// an item of its outer tuple (a child tuple's row added by Add Tuple Row) adds its child tuples to the tuple above.
        /// The items have the current period and no members.
        /// </summary>
        private void AddTuples(Worksheet sheet, LayoutDetails lyt, List<TupleInstance> tuples, ref bool allDataSheetsEmpty, ref double currentCumulate)
        {
            // Open tuples are keyed by their relation prefix, e.g. "T" or "T:C". They live across
            // rows, so a row lacking an outer tuple's item keeps filling the tuples opened above
            // it.
            Dictionary<string, TupleInstance> open = new Dictionary<string, TupleInstance>();
            for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
            {
                List<KeyValuePair<string[], InstanceElement>> items = new List<KeyValuePair<string[], InstanceElement>>();
                for (int col = lyt.TablePlaceholder.StartCol.Asc(); col <= lyt.TablePlaceholder.EndCol.Asc(); col++)
                {
                    LayoutCellProperties cell = new LayoutCellProperties();
                    cell.PrimaryElement = GetPlaceholderValue.GetPrimaryElementForCell(col.Chr(), row, ref sheet, ref lyt, null);
                    // The cast to object lets the ToNullString extension be called on the interop
                    // value.
                    cell.CellValue = ((object)sheet.get_Range(col.Chr() + row, Type.Missing).Value2).ToNullString();
                    cell.SheetName = sheet.Name;
                    cell.ColName = col.Chr();
                    cell.RowNo = row;
                    cell.StartDate = GetPlaceholderValue.GlobalCurrentStartDate();
                    cell.EndDate = GetPlaceholderValue.GlobalCurrentEndDate();
                    List<InstanceElement> fact = new List<InstanceElement>();
                    // Each cell gets a list of its own, so fact[0] is always this cell's fact.
                    // Tuple items carry no members, so inScenario is false.
                    if (cell.PrimaryElement != null && AddCellFact(sheet, cell, fact, false, ref allDataSheetsEmpty, ref currentCumulate))
                        items.Add(new KeyValuePair<string[], InstanceElement>(((object)sheet.get_Range(col.Chr() + lyt.GetTupleRelationRow(), Type.Missing).Value2).ToNullString().Split(':'), fact[0]));
                }
                if (items.Count == 0)
                    continue;
                // the row's outermost tuple with an item starts anew, and the tuples inside it
                int depth = items.Min(p => p.Key.Length - 1);
                // depth is the fewest tuple levels among the row's items. With items "T:I" and
                // "T:C:I" it is 1, and every key with at least one part goes, so T starts anew.
                // With only "T:C:I" it is 2: "T:C" goes and the new C joins the open T. ToList
                // copies the keys so removing them does not break the enumeration.
                foreach (string key in open.Keys.Where(k => k.Split(':').Length >= depth).ToList())
                    open.Remove(key);
                // Length - 2 is the index of the innermost tuple, the part just before the item.
                foreach (KeyValuePair<string[], InstanceElement> item in items)
                    GetTuple(item.Key, item.Key.Length - 2, open, tuples).ChildElements.Add(item.Value);
            }
        }

        /// <summary>
        /// The open tuple of the relation at the depth (0: the layout's tuple), a new one in its parent when none is open;
        /// the parent lists the child tuple's element once, where the instance writer puts its child tuples
        /// </summary>
        private TupleInstance GetTuple(string[] relation, int depth, Dictionary<string, TupleInstance> open, List<TupleInstance> tuples)
        {
            // At depth 1 of ["T","C","I"] the key is "T:C".
            string key = string.Join(":", relation.Take(depth + 1));
            TupleInstance tuple;
            if (open.TryGetValue(key, out tuple))
                return tuple;
            tuple = new TupleInstance();
            string ns = string.Empty, name = string.Empty;
            txm.GetNamespaceNameForHref(relation[depth], ref ns, ref name);
            if (!namespacesUsed.Contains(ns))
                namespacesUsed.Add(ns);
            tuple.ElementHref = relation[depth];
            tuple.ElementNs = ns;
            tuple.Element = name;
            if (depth == 0)
            {
                // Only a depth-0 tuple goes straight into the caller's list; deeper ones are
                // reached through their parents.
                tuples.Add(tuple);
            }
            else
            {
                // The recursion opens the whole parent chain first, so a new child tuple always
                // has an open parent.
                TupleInstance parent = GetTuple(relation, depth - 1, open, tuples);
                // The href-only element is added once per child tuple element, however many of its
                // tuples the parent holds.
                if (!parent.ChildElements.Exists(p => p.ElementHref == tuple.ElementHref))
                    parent.ChildElements.Add(new InstanceElement { ElementHref = tuple.ElementHref });
                parent.ChildTuples.Add(tuple);
            }
            // Registering the tuple lets later items of this row, and of following rows until it
            // is cleared, join it.
            open[key] = tuple;
            return tuple;
        }

        /// <summary>
        /// Adds the fact of the cell to facts; returns the error text when the value does not fit the element's type (no fact then)
        /// </summary>
        private string AddFact(LayoutCellProperties cell, List<InstanceElement> facts, bool inScenario)
        {
            string href = cell.PrimaryElement.ElHref;
            XsdElement element = txm.GetElementDetailByHref(href);
            // Caught in AddCellFact and sent to the error builder.
            if (element == null)
                throw new Exception(LngLbl.Get("Cannot find schema element for") + " " + href);

            InstanceElement fact = new InstanceElement();
            string type = XbrlType.GetKnownBaseType(element.Type);
            // The part after the last ':' without "ItemType", e.g. "xbrli:dateItemType" gives
            // "date".
            string name = type.Substring(type.LastIndexOf(':') + 1).Replace("ItemType", "");
            if (XbrlType.IsNumericType(type))
            {
                decimal number;
                // The invariant culture with Float takes a sign, a decimal point and an exponent
                // but no group separators, so "1,234" is rejected.
                if (!decimal.TryParse(cell.CellValue, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    return InvalidValue(cell, cell.CellValue, element);
                // a tuple's cell has no unit and scale of its own: those of the workbook for the type, as LayoutData gives them
                string unitName = cell.Unit ?? LayoutData.GetUnitForCell(type, GetPlaceholderValue.GlobalUnit());
                string scaleName = cell.Scale ?? LayoutData.GetScaleForCell(type, GetPlaceholderValue.GlobalScale());
                // A unit is matched by id or by label, ignoring case.
                Unit unit = units.Find(p => string.Equals(p.UnitID, unitName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(p.UnitLabel, unitName, StringComparison.OrdinalIgnoreCase));
                if (unit == null)
                    throw new Exception("the unit " + unitName + " is not defined");
                // Each unit is added to the instance once, by id.
                if (insd.insUns.Find(p => p.Id == unit.UnitID) == null)
                    insd.insUns.Add(Unit.GetInstanceUnit(unit));
                fact.unitRef = unit.UnitID;
                // Scales are matched case-sensitively. An unknown scale gives a multiplier of 1.
                ScaleDetails scale = scales.Find(p => p.ScaleID == scaleName || p.ScaleLabel == scaleName);
                decimal multiplier = scale == null ? 1 : decimal.Parse(scale.ScaleMultiplier, CultureInfo.InvariantCulture);
                // accurate to the scale, or to the decimals typed where there are more
                int typedDecimals = (int)((decimal.GetBits(number)[3] >> 16) & 0xFF);
                // A decimal keeps the decimals typed, so "12.50" counts 2 (bits 16-23 of the
                // flags). The format drops trailing zeros and never uses an exponent: "12.5" at a
                // multiplier of 1000 gives "12500".
                fact.value = (number * multiplier).ToString("0.############################", CultureInfo.InvariantCulture);
                // decimals is the decimals typed minus log10 of the multiplier: "12.5" at 1000
                // gives 1 - 3 = -2, "12" at 1 gives 0.
                fact.decimals = (typedDecimals - (int)Math.Round(Math.Log10((double)multiplier))).ToString(CultureInfo.InvariantCulture);
            }
            else if (name == "date")
            {
                DateTime date;
                double serial;
                // A positive number within the range FromOADate accepts is read as an Excel date
                // serial. Any other text must match dateFormat.
                if (double.TryParse(cell.CellValue, NumberStyles.Float, CultureInfo.InvariantCulture, out serial) && serial > 0 && serial < 2958466)
                    date = DateTime.FromOADate(serial);
                else if (!DateTime.TryParseExact(cell.CellValue, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    return InvalidValue(cell, cell.CellValue, element);
                // Written in ISO form whichever way it was read.
                fact.value = date.ToString("yyyy-MM-dd");
            }
            else if (name == "boolean")
            {
                // Trimmed and lowercased, so "TRUE" is kept as "true"; "1" and "0" stay as they
                // are.
                string flag = cell.CellValue.Trim().ToLowerInvariant();
                if (flag != "true" && flag != "false" && flag != "1" && flag != "0")
                    return InvalidValue(cell, cell.CellValue, element);
                fact.value = flag;
            }
            else
            {
                // Every other type, a text block's HTML included, is stored escaped.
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
            // Cells with the same period and members share one context.
            fact.contextRef = GetContext(cell, element, inScenario).Id;
            facts.Add(fact);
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
        private InstanceContext GetContext(LayoutCellProperties cell, XsdElement element, bool inScenario)
        {
            InstanceContext context = new InstanceContext();
            context.EntityScheme = genDetails.Scheme;
            context.EntityIdentifier = genDetails.Identifier;
            // An instant context takes the cell's end date as its date.
            context.IsInstant = element.PeriodType == "instant";
            context.InstanceDate = cell.EndDate;
            context.PeriodStartDate = cell.StartDate;
            context.PeriodEndDate = cell.EndDate;
            // Null member lists count as empty.
            foreach (DomainElement member in cell.DomainElements ?? new List<DomainElement>())
                context.explicitMembers.Add(GetMember(member.DimHref, member.DomHref, null));
            // Typed members share the list with explicit ones; their DomHref holds the typed
            // value.
            foreach (DomainElement member in cell.TypedDomainElements ?? new List<DomainElement>())
                context.explicitMembers.Add(GetMember(member.DimHref, null, member.DomHref));
            // All members of a context share one placement, so the key below tells scenario from
            // segment.
            foreach (ExplicitMember member in context.explicitMembers)
                member.isScenario = inScenario;

            string key = ContextKey(context);
            InstanceContext existing = insd.insCtxs.Find(p => ContextKey(p) == key);
            if (existing != null)
                return existing;
            // New contexts are numbered from the count: c1, c2, ...
            context.Id = "c" + (insd.insCtxs.Count + 1);
            insd.insCtxs.Add(context);
            return context;
        }

        private ExplicitMember GetMember(string dimensionHref, string domainHref, string typedValue)
        {
            ExplicitMember member = new ExplicitMember();
            string ns = string.Empty, name = string.Empty;
            txm.GetNamespaceNameForHref(dimensionHref, ref ns, ref name);
            if (!namespacesUsed.Contains(ns))
                namespacesUsed.Add(ns);
            member.DimensionHref = dimensionHref;
            member.DimensionNs = ns;
            member.Dimension = name;
            member.DimensionId = dimensionHref.ElementId();
            // No typed value means an explicit member with a domain href.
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
                // The dimension's element must be found in the taxonomy for its typed domain to be
                // read.
                txm.GetNamespaceNameForHref(dimension.TypedDomainRef, ref ns, ref name);
                member.TypedDtNs = ns;
                member.TypedDtName = name;
                member.TypedDomian = typedValue;
            }
            // ns now holds the domain's namespace, or that of the typed domain.
            if (!namespacesUsed.Contains(ns))
                namespacesUsed.Add(ns);
            return member;
        }

        private static string ContextKey(InstanceContext context)
        {
            // An instant keys on its one date, a duration on "start/end", both as yyyy-MM-dd.
            string period = context.IsInstant ? context.InstanceDate.ToString("yyyy-MM-dd")
                : context.PeriodStartDate.ToString("yyyy-MM-dd") + "/" + context.PeriodEndDate.ToString("yyyy-MM-dd");
            // Members are sorted, so their order does not matter. A context without members gives
            // a key ending in "|".
            return period + "|" + string.Join("|", context.explicitMembers.Select(p => (p.isScenario ? "s:" : "") + p.DimensionHref + "=" + (p.DomainHref ?? p.TypedDomian)).OrderBy(p => p));
        }

        #endregion
    }
}
