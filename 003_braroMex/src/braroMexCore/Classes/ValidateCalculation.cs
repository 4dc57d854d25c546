using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;
using braroMex.IXVIVEL.Utility;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Checks the layouts of a generated sheet against the calculation arcs of its extended link. A total (the parent of
    /// summation-item arcs) whose children are all in the layout gets the calculation formula in its cells: locked, pale blue,
    /// "=E16+E17" ("-E17" for weight -1, "2*E16" for another weight), the form CalcCell and LayoutTaxonomy.GetCalculationArcs
    /// read back for the extension's calculation linkbase. A total whose formula does not match the arcs, or whose children are
    /// not all in the layout, is reported (Errors and the application log); the latter is left open for input.
    /// </summary>
    class ValidateCalculation
    {
        #region Data members

        private const string SummationItem = "http://www.xbrl.org/2003/arcrole/summation-item";
        private const string LabelRole = "http://www.xbrl.org/2003/role/label";

        private TaxonomyManaging txm = new TaxonomyManaging();

        /// <summary>
        /// The totals reported by the last ValidateAll
        /// </summary>
        public List<ErrorsToDisplay> Errors = new List<ErrorsToDisplay>();

        #endregion

        #region Methods

        public void ValidateAll(Worksheet ws)
        {
            Errors = new List<ErrorsToDisplay>();
            SheetDetails sheet = new SheetEditorBL().GetSheetDetails(ws.Name, true, true);
            // Nothing is checked, and Errors stays empty, when the sheet has no extended link or
            // the link has no calculation arcs.
            if (string.IsNullOrEmpty(sheet.ExtendedLink) || txm.GetCalculationArcs(sheet.ExtendedLink) == null)
                return;
            // Only summation-item arcs count, grouped by their parent, so each key is one total
            // and the group holds all of its children's arcs.
            ILookup<string, CalculationArc> totals = txm.GetFlatCalculationArcs(sheet.ExtendedLink, false)
                .Where(a => a.ArcRole == SummationItem).ToLookup(a => a.FromHref);

            // Formulas, Locked and colours can only be set while the sheets are unlocked; they are
            // locked again once every layout is done.
            Startup.UnlockAllSheets(ws.Name);
            foreach (LayoutDetails lyt in sheet.Layouts)
            {
                Placeholder primary = lyt.GetPrecedencePlaceholder("#PRIM#");
                // Layouts without a primary placeholder, tuple layouts, and layouts whose table
                // has no start column are left alone.
                if (primary == null || lyt.isTupleLayout() || string.IsNullOrEmpty(lyt.TablePlaceholder.StartCol))
                    continue;
                ValidateLayout(ws, lyt, lyt.IsPlaceholderVertical(primary), totals);
            }
            Startup.LockAllSheets(ws.Name);
        }

        /// <summary>
        /// Lines are the table's rows when the line items are down the left, its columns when they are along the top;
        /// a total adds the lines of its children that have the same domain tag as its own line
        /// </summary>
        private void ValidateLayout(Worksheet ws, LayoutDetails lyt, bool vertical, ILookup<string, CalculationArc> totals)
        {
            // Lines are the cells along the line items, one per row or column; across is the other
            // direction, where each cell gets the same formula.
            List<int> lines = new List<int>(), across = new List<int>();
            for (int r = lyt.TablePlaceholder.StartRow; r <= lyt.TablePlaceholder.EndRow; r++)
                (vertical ? lines : across).Add(r);
            for (int c = lyt.TablePlaceholder.StartCol.Asc(); c <= lyt.TablePlaceholder.EndCol.Asc(); c++)
                (vertical ? across : lines).Add(c);

            Func<int, int, Range> cell = (line, other) => vertical ? ws.get_Range(other.Chr() + line, Type.Missing) : ws.get_Range(line.Chr() + other, Type.Missing);
            Func<int, string> href = line => PrimaryHref(vertical ? ws.get_Range(lyt.GetLeftPrimaryCol() + line, Type.Missing) : ws.get_Range(line.Chr() + lyt.GetTopPrimaryRow(), Type.Missing));
            Func<int, string> domain = line => Convert.ToString(vertical ? ws.get_Range(lyt.GetLeftDomainCol() + line, Type.Missing).Value2 : ws.get_Range(line.Chr() + lyt.GetTopDomainRow(), Type.Missing).Value2);

            foreach (int line in lines)
            {
                string total = href(line);
                // A line whose tag cell is empty, or whose element is not the parent of any
                // summation-item arc, is not a total.
                if (total == null || !totals.Contains(total))
                    continue;
                Dictionary<int, double> children = new Dictionary<int, double>();
                List<string> missing = new List<string>();
                foreach (CalculationArc arc in totals[total])
                {
                    // A child must be on a line with the same element and the same domain tag as
                    // the total's line. FirstOrDefault gives 0 when no line matches, so 0 marks
                    // the child as missing.
                    int child = lines.FirstOrDefault(l => href(l) == arc.ToHref && domain(l) == domain(line));
                    if (child == 0)
                        missing.Add(txm.GetLabelValue(arc.ToHref, LabelRole));
                    else
                        children[child] = arc.Weight;
                }

                foreach (int other in across)
                {
                    Range rng = cell(line, other);
                    string at = vertical ? other.Chr() + line : line.Chr() + other;
                    // With any child missing, each cell of the total is reported. Its value is
                    // read before the formula is cleared, because clearing the formula empties the
                    // cell; the value is then written back and the cell is opened for input.
                    if (missing.Count > 0)
                    {
                        Report(ws, at, total, "not in the layout: " + string.Join(", ", missing.ToArray()) + "; the total is entered, not calculated");
                        object value = rng.Value2;
                        rng.Formula = string.Empty;
                        rng.Value2 = value;
                        rng.Locked = false;
                        continue;
                    }
                    List<CalcCell> expected = children.Select(ch => new CalcCell { Column = vertical ? other.Chr() : ch.Key.Chr(), Row = vertical ? ch.Key : other, Multiplier = ch.Value }).ToList();
                    // With column E, child rows 16 (weight 1) and 17 (weight -1), this builds
                    // "=E16+-E17", which the Replace turns into "=E16-E17". A weight of 2 gives
                    // "2*E16".
                    string formula = "=" + string.Join("+", expected.Select(p => (p.Multiplier == 1 ? "" : p.Multiplier == -1 ? "-" : p.Multiplier + "*") + p.Column + p.Row).ToArray()).Replace("+-", "-");
                    List<CalcCell> parts = CalcCell.GetCalculationCells(rng);
                    // When no formula can be read from the cell (null), nothing is reported and
                    // the formula is still written.
                    if (parts != null && Key(parts) != Key(expected))
                        Report(ws, at, total, "the formula " + rng.Formula + " does not match the calculation arcs; it is now " + formula);
                    rng.Formula = formula;
                    rng.Locked = true;
                    rng.Interior.ColorIndex = ExcelColor2003.PaleBlue;
                }
            }
        }

        private static string PrimaryHref(Range tagCell)
        {
            // An empty tag cell gives null, so that line is treated as neither a total nor a
            // child.
            string tag = Convert.ToString(tagCell.Value2);
            if (string.IsNullOrEmpty(tag))
                return null;
            PrimaryElement pel = new PrimaryElement();
            pel.SetElHrfLabRol(tag);
            return pel.ElHref;
        }

        private static string Key(List<CalcCell> parts)
        {
            // The parts are sorted, so the order of the summands does not matter. Leading "=" and
            // "-" are trimmed from the column, and the sign is carried by the multiplier, e.g.
            // "E16*1;E17*-1".
            return string.Join(";", parts.Select(p => p.Column.TrimStart('=', '-') + p.Row + "*" + p.Multiplier).OrderBy(k => k).ToArray());
        }

        private void Report(Worksheet ws, string address, string totalHref, string message)
        {
            string label = txm.GetLabelValue(totalHref, LabelRole);
            ErrorsToDisplay error = new ErrorsToDisplay
            {
                errorType = "Warning",
                errorMesg = label + ": " + message,
                lstEleLink = new List<ErrorElementLinks>
                {
                    new ErrorElementLinks { linkelementId = totalHref, linkelementLabel = label, linkelementExcelAddr = ws.Name + ":" + address }
                }
            };
            Errors.Add(error);
            // Each report goes both to Errors and to the application log, tagged with the sheet
            // and the cell address.
            ApplicationLog.WriteEvent("Calculation " + ws.Name + "!" + address + " " + error.errorMesg);
        }

        #endregion
    }
}
