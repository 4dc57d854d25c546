using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.Utility;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// What the prior-year import and the filing-information screen use: Excel's settings restored after a bulk job, the
    /// countries (code -> English name), the order flag of an instance of another taxonomy version, the filing-information
    /// sheet, and the rows of the layouts fitted after their data is written
    /// </summary>
    partial class CommonData
    {
        #region Declarations

        /// <summary>
        /// Built only once, on first read of _COUNTRY, and never rebuilt afterwards.
        /// </summary>
        private static Dictionary<string, string> country = null;

        /// <summary>
        /// The instance imported is of another taxonomy version than the one loaded: its presentation order is not the
        /// workbook's
        /// </summary>
        public static bool IsSkipOrder = false;

        /// <summary>
        /// ISO 3166 two-letter code -> English name of the country
        /// </summary>
        public static Dictionary<string, string> _COUNTRY
        {
            get
            {
                if (country == null)
                {
                    country = new Dictionary<string, string>();
                    // Several specific cultures share a region. The first culture met for a code
                    // supplies the English name, and later ones are skipped.
                    foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
                    {
                        try
                        {
                            RegionInfo region = new RegionInfo(culture.Name);
                            // Codes that are not two letters long are left out.
                            if (region.TwoLetterISORegionName.Length == 2 && !country.ContainsKey(region.TwoLetterISORegionName))
                                country.Add(region.TwoLetterISORegionName, region.EnglishName);
                        }
                        catch (ArgumentException)
                        {
                        }
                    }
                }
                return country;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Turns screen updating, events and automatic calculation back on after LoadOptimizedSettings
        /// </summary>
        public static void RestoreSettings()
        {
            if (!ApplyLoadRestoreSettings || _WORKBOOK == null)
                return;
            _WORKBOOK.Application.Calculation = XlCalculation.xlCalculationAutomatic;
            _WORKBOOK.Application.EnableEvents = true;
            _WORKBOOK.Application.ScreenUpdating = true;
            // Clearing the flag means a second call does nothing. A caller must set
            // ApplyLoadRestoreSettings again before the next LoadOptimizedSettings.
            ApplyLoadRestoreSettings = false;
        }

        public static void SetIsSkipOrder(string taxVer)
        {
            // Order is skipped only when both versions are known and they differ. An empty version
            // on either side keeps the workbook's order.
            IsSkipOrder = !string.IsNullOrEmpty(taxVer) && !string.IsNullOrEmpty(_CurrTaxonomyVersion) && taxVer != _CurrTaxonomyVersion;
        }

        /// <summary>
        /// The FilingInformation sheet: the scoping questions and the answers kept in the workbook, one a row, locked and hidden
        /// as the start hides the locked sheets
        /// </summary>
        public static void SetFillingInfoSheet()
        {
            ActionScopingQuestion scoping = ActionScopingQuestion.GetInstance();
            // With no saved scoping data the method returns before touching anything, so an
            // existing FilingInformation sheet keeps its old content.
            if (_WORKBOOK == null || !scoping.IsScopingSavedDataExist())
                return;
            scoping.GetScopingFromSheet();
            Worksheet ws = null;
            foreach (Worksheet sheet in _WORKBOOK.Worksheets)
            {
                if (sheet.Name == "FilingInformation")
                    ws = sheet;
            }
            if (ws == null)
            {
                // A missing sheet is added after the last sheet of the workbook.
                ws = (Worksheet)_WORKBOOK.Worksheets.Add(Type.Missing, _WORKBOOK.Worksheets[_WORKBOOK.Worksheets.Count], Type.Missing, Type.Missing);
                ws.Name = "FilingInformation";
            }
            // The sheet has to be unprotected first, or ClearContents and the writes below would
            // fail on a protected sheet.
            ws.Unprotect(SecureStringToString(_PROJECTCONFIG.SecurityCode));
            ws.Cells.ClearContents();
            ws.get_Range("A1", Type.Missing).Value2 = "Filing information";
            // Row 1 holds the title and row 2 stays empty. Null questions are skipped without
            // leaving a gap.
            int row = 3;
            foreach (Question question in scoping.ScopingQuestion.Where(q => q != null))
            {
                ws.get_Range("A" + row, Type.Missing).Value2 = question.Label;
                ws.get_Range("B" + row, Type.Missing).Value2 = question.TextValue;
                row++;
            }
            ws.get_Range("A:B", Type.Missing).EntireColumn.AutoFit();
            // Names are kept in upper case, so the check matches the entries GetLockSheetNames
            // adds. The list must already exist, so GetLockSheetNames runs first.
            if (!_LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper()))
                _LOCKEDSHEETNAMES.Add(ws.Name.ToUpper());
            ws.Visible = XlSheetVisibility.xlSheetVeryHidden;
            ws.Protect(SecureStringToString(_PROJECTCONFIG.SecurityCode), true, true, true, Type.Missing, Type.Missing, true, true);
        }

        /// <summary>
        /// Fits the rows of each layout's table to the data, links and instructions written into them
        /// </summary>
        public static void ResizeTablePlaceholdersWithLinkDataInstructions(SheetDetails shtDt, Worksheet ws)
        {
            if (shtDt == null || shtDt.Layouts == null)
                return;
            foreach (LayoutDetails lyt in shtDt.Layouts)
            {
                if (lyt.TablePlaceholder == null || string.IsNullOrEmpty(lyt.TablePlaceholder.StartCol) || lyt.TablePlaceholder.StartRow <= 0)
                    continue;
                // An EndRow below StartRow, such as 0 when unset, fits just the start row.
                // StartRow 10 with EndRow 0 gives "A10:A10".
                ws.get_Range("A" + lyt.TablePlaceholder.StartRow + ":A" + Math.Max(lyt.TablePlaceholder.StartRow, lyt.TablePlaceholder.EndRow), Type.Missing).EntireRow.AutoFit();
            }
        }

        #endregion
    }
}
