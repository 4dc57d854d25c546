using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using TaxonomyLoader;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.UI.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The import's entry from a zip (a filing's instance zip, or the retained braroMex_Retain.zip) and the steps the other pieces
    /// call: checks of the file and of the workbook, the match of a fact to a layout's cell and its value, the dates a layout
    /// needs, and the list of the facts no cell took
    /// </summary>
    internal partial class PriorYearData
    {
        #region Declarations

        /// <summary>
        /// The taxonomy version of the workbook before its data was moved to another taxonomy (DataMigration)
        /// </summary>
        public static string TaxonomyVersionBeforeDataMigration = string.Empty;

        /// <summary>
        /// The facts a cell took (their instance elements)
        /// </summary>
        private List<InstanceElement> matchedEles = new List<InstanceElement>();

        /// <summary>
        /// Layouts that do not show a period the instance reports
        /// </summary>
        private List<string> datesNotInLayout = new List<string>();

        /// <summary>
        /// The unmatched facts of the last import ("label [element] period = value"), as listed to the user
        /// </summary>
        public List<string> UnmatchedElements = new List<string>();

        #endregion

        #region Import from a zip

        /// <summary>
        /// Unpacks the zip into the MinTag folder and imports its instance: into the sheets given (new sheets take the labels
        /// too), as prior year or as this workbook's own data (dates moved from oldDate to newDate when the filing information
        /// changed), or the whole workbook (importAll)
        /// </summary>
        public bool ImportDataFromZip(List<string> sheets, string zipPath, bool forPriorYear, bool hasTxChanged, GroupDate oldDate, GroupDate newDate, bool importAll)
        {
            // A missing or empty path ends the import with the same error message as a broken zip
            // or a zip with no instance.
            if (string.IsNullOrEmpty(zipPath) || !File.Exists(zipPath))
            {
                MsgBox.Show(MessageResource.BP02_05_EM03, MessageBoxIcon.Error);
                return false;
            }
            // The folder is reset before extracting because the search below takes every *.xml
            // file under it, in all subfolders.
            TempFolderPath.ResetTempMinTagInstanceFolderPath();
            string folder = TempFolderPath.GetTempMinTagInstanceFolderPath();
            try
            {
                new FastZip().ExtractZip(zipPath, folder, null);
            }
            catch (Exception ex)
            {
                // An extraction failure is logged and reported with the same error, and nothing is
                // imported.
                ApplicationLog.WriteLog(ex);
                MsgBox.Show(MessageResource.BP02_05_EM03, MessageBoxIcon.Error);
                return false;
            }

            // The instance may sit in a subfolder of the zip, so all levels are searched.
            string[] files = Directory.GetFiles(folder, "*.xml", SearchOption.AllDirectories);
            string taxUrl;
            string instancePath;
            pydh.GetTaxonomyVersionFromInstance(files, out instancePath, out taxUrl);
            // An empty instance path means none of the files was taken as an instance.
            if (string.IsNullOrEmpty(instancePath))
            {
                MsgBox.Show(MessageResource.BP02_05_EM03, MessageBoxIcon.Error);
                return false;
            }

            _HasTaxChanged = hasTxChanged;
            // A null list keeps the sheets of the earlier call. The test compares references, so a
            // new list holding the same sheets still replaces the old one.
            if (sheets != null && sheets != _NewSheets)
                _NewSheets = sheets;
            _gpOldDate = oldDate;
            // The dates are handed over through static fields, so they must be set before the
            // instance is read.
            EditXbrlData.oldDate = oldDate;
            EditXbrlData.newDate = newDate;
            try
            {
                return ImportDataFromInstance(instancePath, null, forPriorYear, importAll);
            }
            finally
            {
                // newDate is cleared whether the import returns or throws. oldDate and _gpOldDate
                // keep their values after the call.
                EditXbrlData.newDate = null;
            }
        }

        #endregion

        #region Checks

        /// <summary>
        /// The file must be an instance of the filing (its schema beside it, on the web or the loaded taxonomy's), not a file of
        /// the schema or linkbases alone
        /// </summary>
        private bool CheckNotFSMFile(string instancePath, string taxUrl)
        {
            // A taxonomy URL that starts with "http" (in any case) is accepted without a file
            // check. Any other URL must name a schema file that exists. The checks short-circuit,
            // so GetSchemaPath only ever gets a non-empty URL.
            bool isOK = !string.IsNullOrEmpty(instancePath) && File.Exists(instancePath) && !string.IsNullOrEmpty(taxUrl)
                && (taxUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase) || File.Exists(pydh.GetSchemaPath(instancePath, taxUrl)));
            if (!isOK)
                MsgBox.Show(MessageResource.BP02_05_EM03, MessageBoxIcon.Error);
            return isOK;
        }

        /// <summary>
        /// A prior year needs a previous period in the workbook (not its first year); the user confirms that the prior-period
        /// cells are overwritten
        /// </summary>
        private bool CheckImportPreviousYear()
        {
            // A first-year workbook has no prior period to fill, so the import stops before the
            // user is asked anything.
            if (CommonData._IsFirstyrIPO)
            {
                MsgBox.Show(MessageResource.BP02_05_EM09, MessageBoxIcon.Error);
                return false;
            }
            // Only Yes goes on; No or closing the box returns false.
            return MsgBox.Show(MessageResource.BP02_05_EM10, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        #endregion

        #region Filing information of the instance

        /// <summary>
        /// The scoping questions, answered from the facts the instance reports for their elements
        /// </summary>
        private List<Question> GetAllFillingInfoScopingQuestions(InstanceData insData)
        {
            List<Question> questions = new List<Question>();
            // With no scoping configuration the list is empty.
            if (DataStructure.CustomConfigureAppObject == null || DataStructure.CustomConfigureAppObject.Scoping == null
                || DataStructure.CustomConfigureAppObject.Scoping.Question == null)
                return questions;
            foreach (Question question in DataStructure.CustomConfigureAppObject.Scoping.Question)
            {
                // The first fact of the element is taken, whatever its context.
                InstanceElement fact = insData.insEls.Find(e => e.ElementId == question.ElementID);
                // The questions are the configuration's own objects, so a found value is written
                // into them and stays there. A question with no fact keeps its earlier TextValue.
                if (fact != null)
                    question.TextValue = fact.value;
                questions.Add(question);
            }
            return questions;
        }

        /// <summary>
        /// Keeps the instance's answers in the workbook and makes the sheets they ask for. Returns true when it cannot
        /// (no answer to keep); isCancelled when the answers ask for nothing new
        /// </summary>
        private bool SetScopingScreenAndGenerateSheet(List<Question> questions, out bool isCancelled)
        {
            isCancelled = false;
            // The return value is inverted: true means stop. It is also true when no question has
            // an answer.
            if (questions == null || questions.Count == 0 || questions.All(q => string.IsNullOrEmpty(q.TextValue)))
            {
                MsgBox.Show(MessageResource.BP02_05_EM09, MessageBoxIcon.Error);
                return true;
            }
            ActionScopingQuestion.GetInstance().SaveScopingToSheet(questions);
            ActionScopingQuestion.GetInstance().SetTaxonomySelectedFromObject();
            // This is read after the save, so it reflects the answers just kept.
            isCancelled = !ActionScopingQuestion.GetInstance().IsScopingSavedDataExist();
            return false;
        }

        #endregion

        #region Matching

        /// <summary>
        /// A line item counts as typed default when it is listed by the same href, or by any href
        /// with the same element id.
        /// </summary>
        private bool IsTypedDefaultLineItem(List<string> typedDefaultLineItems, string elHref)
        {
            if (typedDefaultLineItems == null || string.IsNullOrEmpty(elHref))
                return false;
            string id = elHref.ElementId();
            return typedDefaultLineItems.Exists(h => h == elHref || h.ElementId() == id);
        }

        /// <summary>
        /// Returns null when no context has that id.
        /// </summary>
        private InstanceContext GetInstanceContext(InstanceData data, string contextRef)
        {
            return data.insCtxs.Find(c => c.Id == contextRef);
        }

        /// <summary>
        /// Writes a matched fact into its cell: numbers in the cell's scale (a total computed by the sheet's formula is left to
        /// it), texts as they are
        /// </summary>
        private void SetElementValues(Excel.Worksheet ws, LayoutDetails layout, InstanceElement ins, List<CalculationPart> cp, LayoutCellProperties lytData)
        {
            // The address joins column and row, e.g. "C" and 12 give "C12".
            Excel.Range cell = ws.get_Range(lytData.ColName + lytData.RowNo);
            // A formula cell whose element is a calculation part is counted as matched but not
            // written, so the sheet's formula stays.
            if (Convert.ToBoolean(cell.HasFormula) && cp.Exists(p => p.LabelRole.ElementId() == ins.ElementId))
            {
                matchedEles.Add(ins);
                return;
            }
            decimal number;
            // A fact is treated as a number only when it has a unit and its value parses in
            // invariant culture (sign, decimal point and exponent allowed, no group separators).
            // Anything else is written as text below.
            if (!string.IsNullOrEmpty(ins.unitRef) && decimal.TryParse(ins.value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                // The scale is found by id or by label. With no scale the multiplier is 1.
                ScaleDetails scale = m_scales.Find(p => p.ScaleID == lytData.Scale || p.ScaleLabel == lytData.Scale);
                // An unparsable multiplier throws here. Example: value 2500000 with multiplier
                // 1000 gives 2500 before AdjustmentScale is applied.
                decimal multiplier = scale == null ? 1 : decimal.Parse(scale.ScaleMultiplier, System.Globalization.CultureInfo.InvariantCulture);
                // The division is done in decimal; only the result is turned into a double.
                cell.Value2 = (double)(number / multiplier) * AdjustmentScale;
            }
            else
            {
                cell.Value2 = ins.value;
            }
            matchedEles.Add(ins);
        }

        #endregion

        #region Dates

        /// <summary>
        /// A layout kept with its group and company dates (the retained view): the dates it showed that the instance's
        /// contexts do not match are noted
        /// </summary>
        private void AddGroupCompanyDates(LayoutCustomProperties lytCp, Excel.Worksheet ws, LayoutDetails lyt, SheetDetails sdt)
        {
            List<DatesAttribute> dates = new List<DatesAttribute>();
            if (lytCp.groupDates != null)
                dates.AddRange(lytCp.groupDates);
            if (lytCp.compDates != null)
                dates.AddRange(lytCp.compDates);
            // Only custom dates are noted.
            foreach (DatesAttribute date in dates.Where(d => d.IsCustomDate))
            {
                // Entries have the form "sheet: date", the same form AddNeededDatesInLayout uses,
                // so one list holds both kinds without duplicates.
                if (!datesNotInLayout.Contains(ws.Name + ": " + date.strDate))
                    datesNotInLayout.Add(ws.Name + ": " + date.strDate);
            }
        }

        /// <summary>
        /// Periods of the instance that none of the layout's columns shows (the current and previous periods are shown by
        /// every generated layout; a restated previous-to-previous period only where the restated member is)
        /// </summary>
        private void AddNeededDatesInLayout(Excel.Worksheet ws, LayoutDetails lyt, TemplateDateInfo dateInfo, string extendedLink)
        {
            string column;
            if (CustomDateEditor.IsRestatedDomainPresentInLayout(lyt, ws, out column))
                return;
            // Instant contexts match on the end date alone; duration contexts need both start and
            // end to match.
            bool hasPrevToPrev = insData.insCtxs.Exists(c => (c.IsInstant && c.InstanceDate == dateInfo.Prev2PrevEndDate)
                || (!c.IsInstant && c.PeriodEndDate == dateInfo.Prev2PrevEndDate && c.PeriodStartDate == dateInfo.Prev2PrevStartDate));
            string period = dateInfo.Prev2PrevStartDate.ToString("dd/MM/yyyy") + " - " + dateInfo.Prev2PrevEndDate.ToString("dd/MM/yyyy");
            // An end date of DateTime.MinValue means no previous-to-previous period is set, so
            // nothing is noted.
            if (hasPrevToPrev && dateInfo.Prev2PrevEndDate != DateTime.MinValue && !datesNotInLayout.Contains(ws.Name + ": " + period))
                datesNotInLayout.Add(ws.Name + ": " + period);
        }

        #endregion

        #region Unmatched

        /// <summary>
        /// The children of the instance's tuples: no tuple layout takes their values
        /// </summary>
        private List<InstanceElement> GetTupleUnMatchedEles()
        {
            List<InstanceElement> eles = new List<InstanceElement>();
            // Nested tuples are walked through AddTupleElements, depth first.
            if (insData.TplTnst != null)
                foreach (TupleInstance tuple in insData.TplTnst)
                    AddTupleElements(tuple, eles);
            return eles;
        }

        private void AddTupleElements(TupleInstance tuple, List<InstanceElement> eles)
        {
            if (tuple.ChildElements != null)
                eles.AddRange(tuple.ChildElements.Where(e => !matchedEles.Contains(e)));
            if (tuple.ChildTuples != null)
                foreach (TupleInstance child in tuple.ChildTuples)
                    AddTupleElements(child, eles);
        }

        /// <summary>
        /// Lists the facts no cell took (and the periods no layout shows) to the user
        /// </summary>
        private void ViewUnmatchedElements(bool importAll, bool forPriorYear)
        {
            // The matched facts are removed from insData.insEls itself, so later reads of the
            // instance data see only the rest. This must run before GetUnMatchedEles copies the
            // list.
            insData.insEls.RemoveAll(e => matchedEles.Contains(e));
            // A new list is made, so the facts of an earlier import are not kept.
            UnmatchedElements = new List<string>();
            foreach (InstanceElement el in GetUnMatchedEles())
            {
                InstanceContext ctx = GetInstanceContext(insData, el.contextRef);
                // A fact with no context is listed with an empty period. An instant shows one
                // date; a duration shows "start - end".
                string period = ctx == null ? string.Empty : ctx.IsInstant ? ctx.InstanceDate.ToString("dd/MM/yyyy")
                    : ctx.PeriodStartDate.ToString("dd/MM/yyyy") + " - " + ctx.PeriodEndDate.ToString("dd/MM/yyyy");
                string label = ImpLblLinkBase.GetLabelValue(el.ElementId, "http://www.xbrl.org/2003/role/label");
                // With no standard label, the line starts with "[id]".
                UnmatchedElements.Add((string.IsNullOrEmpty(label) ? string.Empty : label + " ") + "[" + el.ElementId + "] " + period + " = " + el.value);
            }
            // When nothing is unmatched and no period is missing, no dialog is shown.
            if (UnmatchedElements.Count == 0 && datesNotInLayout.Count == 0)
                return;
            StringBuilder text = new StringBuilder();
            // forPriorYear takes precedence over importAll when choosing the heading.
            text.AppendLine((forPriorYear ? "Prior-year data" : importAll ? "Instance data" : "Retained data") + " not imported: no cell of the workbook shows it.");
            foreach (string line in UnmatchedElements)
                text.AppendLine(line);
            foreach (string line in datesNotInLayout)
                text.AppendLine("Period not shown: " + line);
            MessageBox.Show(text.ToString(), "Unmatched elements", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion
    }

    /// <summary>
    /// The start and end dates the import compares facts with; reset before each import
    /// </summary>
    internal static class CurrentStartEndDateForImportPrior
    {
        /// <summary>
        /// Both dates stay at MinValue until ResetDates runs.
        /// </summary>
        public static DateTime StartDate = DateTime.MinValue;
        public static DateTime EndDate = DateTime.MinValue;

        public static void ResetDates()
        {
            StartDate = GetPlaceholderValue.GlobalCurrentStartDate();
            EndDate = GetPlaceholderValue.GlobalCurrentEndDate();
        }
    }
}
