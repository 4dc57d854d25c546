/*
 * Reads the reporting values of a workbook: the current, previous and previous-to-previous start
 * and end dates, unit, scale, identifier and status flags, taxonomy version, and the domain,
 * primary, date, scale and unit values tied to a given data cell. Global values come from a cell
 * whose location is kept in CommonData._APPCONFIG as "Sheet!Cell". They are read from the open
 * CommonData._WORKBOOK through Excel interop. Per-cell values are found from the LayoutDetails
 * placeholders by reading the placeholder's row or column where it crosses the data cell's row or
 * column. All methods are static and keep no state of their own, so each call reads the workbook
 * afresh.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using braroMex.IXVIVEL.Utility;
using System.Text.RegularExpressions;

#endregion

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// This class will be used to fetch the
    /// value of a placeholder.
    /// </summary>
    class GetPlaceholderValue
    {
        #region Private Constants
        /// <summary>
        /// Separator between sheet name and cell address in every configured location;
        /// GlobalDateFormula puts it back when it rebuilds the reference as a formula.
        /// </summary>
        private const char Exclamation = '!';
        private const char FwSlash = '\'';

        /// <summary>
        /// Tags that GlobalDateFormula compares against with exact, case-sensitive string equality,
        /// so a tag only matches when spelled exactly like one of these.
        /// </summary>
        private const string GlbDtFormCurStDt = "Current StartDate";
        private const string GlbDtFormCurEnDt = "Current EndDate";
        private const string GlbDtFormPrevStDt = "Previous StartDate";
        private const string GlbDtFormPrevEnDt = "Previous EndDate";
        private const string GlbDtFormPrev2PrevStDt = "PrevToPrev StartDate";
        private const string GlbDtFormPrev2PrevEnDt = "PrevToPrev EndDate";
        #endregion

        #region Public Constants
        /// <summary>
        /// Label text that marks a domain cell as a total; GetTypedDimensionDomainForCell leaves
        /// out any domain whose label cell holds exactly this text.
        /// </summary>
        public const string TotalDom = "Total"; // Total Domain Label
        /// <summary>
        /// Prefix on a primary label which, when the label is already indented, makes
        /// GetPrimaryElementForCell add one more indent level.
        /// </summary>
        private const string AsterikSpace = "* ";
        #endregion

        #region Public Methods

        /// <summary>
        /// This methodd will return the Current
        /// Start Date for an iFiled Document.
        /// </summary>
        public static DateTime GlobalCurrentStartDate()
        {
            // The configured location has the form "SheetName!CellAddress"; the sheet part picks
            // the worksheet by name and the address part picks the cell on it.
            string _strGlbCurStrtDtLoc = CommonData._APPCONFIG.CurrentStartDate;
            // Splitting on '!' puts the sheet name at index 0 and the cell address at index 1; a
            // location with no '!' leaves only index 0, and the read on the next line then fails
            // with an index error.
            string[] _tmpGlbCurStrtDtLoc = _strGlbCurStrtDtLoc.Split(GetPlaceholderValue.Exclamation);
            // Value2 gives the raw cell value without date conversion, so a date formatted cell
            // comes back as a double serial number, while a text cell comes back as a string.
            object _objGlbCurStrtDt = (CommonData._WORKBOOK.Sheets[_tmpGlbCurStrtDtLoc[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpGlbCurStrtDtLoc[1]].Value2;
            // Convert.ToString turns an empty cell (null) into an empty string, which then takes
            // the text branch and ends as DateTime.MinValue.
            string _strGlbCurStrtDt = Convert.ToString(_objGlbCurStrtDt);

            DateTime _datGlblCurStrtDt = DateTime.MinValue;
            // A numeric cell is read as an OLE Automation date serial; for example 45292 becomes 1
            // January 2024.
            if (_objGlbCurStrtDt is double)
                _datGlblCurStrtDt = DateTime.FromOADate((double)_objGlbCurStrtDt);
            else if (_strGlbCurStrtDt != null)
            {
                // For text, the longest leading part that parses is used: the loop drops one
                // trailing character at a time, from the whole string down to the empty string.
                // For "2024-03-31 FY" the whole text and "2024-03-31 F" fail, and a shorter prefix
                // parses to 31 March 2024. Parsing uses the current culture, so the same text can
                // give different results on machines with different date settings.
                for (int i = _strGlbCurStrtDt.Length; i >= 0; i--)
                {
                    string _strDateFormat = _strGlbCurStrtDt.Substring(0, i);

                    // A failed TryParse sets the out value to DateTime.MinValue, whose year is 1,
                    // so the year check below lets the loop go on to the next shorter prefix.
                    DateTime.TryParse(_strDateFormat, out _datGlblCurStrtDt);

                    // Only a parse giving year 1900 or later stops the loop; if no prefix reaches
                    // that, the final attempt on the empty string fails and the method returns
                    // DateTime.MinValue.
                    if (_datGlblCurStrtDt.Year >= 1900)
                        break;
                }
            }
            // DateTime.MinValue is the "no date" result, and GetCurrentYearDatePrevStatus tests
            // for it.
            return _datGlblCurStrtDt;
        }

        /// <summary>
        /// This methodd will return the Current
        /// End Date for an iFiled Document.
        /// </summary>
        public static DateTime GlobalCurrentEndDate()
        {
            // Same steps as GlobalCurrentStartDate, reading the location held in the
            // CurrentEndDate setting instead.
            string _strGlbCurEndDtLoc = CommonData._APPCONFIG.CurrentEndDate;
            string[] _tmpGlbCurEndDtLoc = _strGlbCurEndDtLoc.Split(GetPlaceholderValue.Exclamation);
            object _objGlbCurEndDt = (CommonData._WORKBOOK.Sheets[_tmpGlbCurEndDtLoc[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpGlbCurEndDtLoc[1]].Value2;
            string _strGlbCurEndDt = Convert.ToString(_objGlbCurEndDt);

            DateTime _datGlblCurEndDts = DateTime.MinValue;
            if (_objGlbCurEndDt is double)
                _datGlblCurEndDts = DateTime.FromOADate((double)_objGlbCurEndDt);
            else if (_strGlbCurEndDt != null)
            {
                for (int i = _strGlbCurEndDt.Length; i >= 0; i--)
                {
                    string _strDateFormat = _strGlbCurEndDt.Substring(0, i);

                    DateTime.TryParse(_strDateFormat, out _datGlblCurEndDts);

                    if (_datGlblCurEndDts.Year >= 1900)
                        break;
                }
            }
            return _datGlblCurEndDts;
        }

        /// <summary>
        /// This methodd will return the Current,Prev,Prev to Prev 
        /// Start/End Date for an iFiled Document.
        /// </summary>
        public static string GlobalDateFormula(string strTag)
        {
            // Builds an Excel formula that points at the configured date cell, instead of reading
            // its value, so a sheet that holds the formula follows later changes to that cell.
            string[] strFormula = null;
            // For example, with CurrentStartDate set to "Cover!B5" the tag "Current StartDate"
            // gives "=Cover!B5". Only the first two pieces of the split are used, so the setting
            // must contain at least one '!'.
            if (strTag == GlbDtFormCurStDt)
            {
                strFormula = CommonData._APPCONFIG.CurrentStartDate.Split(Exclamation);
                if (strFormula != null)
                    return "=" + strFormula[0] + Exclamation + strFormula[1];
            }
            
            else if (strTag == GlbDtFormCurEnDt)
            {
                strFormula = CommonData._APPCONFIG.CurrentEndDate.Split(Exclamation);
                if (strFormula != null)
                    return "=" + strFormula[0] + Exclamation + strFormula[1];
            }
            else if (strTag == GlbDtFormPrevStDt)
            {
                strFormula = CommonData._APPCONFIG.PreviousStartDate.Split(Exclamation);
                if (strFormula != null)
                    return "=" + strFormula[0] + Exclamation + strFormula[1];
            }
            else if (strTag == GlbDtFormPrevEnDt)
            {
                strFormula = CommonData._APPCONFIG.PreviousEndDate.Split(Exclamation);
                if (strFormula != null)
                    return "=" + strFormula[0] + Exclamation + strFormula[1];
            }
            else if (strTag == GlbDtFormPrev2PrevStDt)
            {
                strFormula = CommonData._APPCONFIG.PrevToPrevStartDate.Split(Exclamation);
                if (strFormula != null)
                    return "=" + strFormula[0] + Exclamation + strFormula[1];
            }
            else if (strTag == GlbDtFormPrev2PrevEnDt)
            {
                strFormula = CommonData._APPCONFIG.PrevToPrevEndDate.Split(Exclamation);
                if (strFormula != null)
                    return "=" + strFormula[0] + Exclamation + strFormula[1];
            }

            // Any tag that matches none of the six constants gives an empty string rather than a
            // formula.
            return string.Empty;
        }

        /// <summary>
        /// This methodd will return the Previous
        /// Start Date for an iFiled Document.
        /// </summary>
        public static DateTime GlobalPreviousStartDate()
        {
            // Same steps as GlobalCurrentStartDate, reading the location held in the
            // PreviousStartDate setting.
            string _strGlbPrevStrtDtLoc = CommonData._APPCONFIG.PreviousStartDate;
            string[] _tmpGlbPrevStrtDtLoc = _strGlbPrevStrtDtLoc.Split(GetPlaceholderValue.Exclamation);
            object _objGlbPrevStrtDt = (CommonData._WORKBOOK.Sheets[_tmpGlbPrevStrtDtLoc[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpGlbPrevStrtDtLoc[1]].Value2;
            string _strGlbPrevStrtDt = Convert.ToString(_objGlbPrevStrtDt);

            DateTime _datGlblPrevStrtDt = DateTime.MinValue;
            if (_objGlbPrevStrtDt is double)
                _datGlblPrevStrtDt = DateTime.FromOADate((double)_objGlbPrevStrtDt);
            else if (_strGlbPrevStrtDt != null)
            {
                for (int i = _strGlbPrevStrtDt.Length; i >= 0; i--)
                {
                    string _strDateFormat = _strGlbPrevStrtDt.Substring(0, i);

                    DateTime.TryParse(_strDateFormat, out _datGlblPrevStrtDt);

                    if (_datGlblPrevStrtDt.Year >= 1900)
                        break;
                }
            }
            return _datGlblPrevStrtDt;
        }

        /// <summary>
        /// This methodd will return the Previous
        /// End Date for an iFiled Document.
        /// </summary>
        public static DateTime GlobalPreviousEndDate()
        {
            // Same steps as GlobalCurrentStartDate, reading the location held in the
            // PreviousEndDate setting.
            string _strGlbPrevEndDtLoc = CommonData._APPCONFIG.PreviousEndDate;
            string[] _tmpGlbPrevEndDtLoc = _strGlbPrevEndDtLoc.Split(GetPlaceholderValue.Exclamation);
            object _objGlbPrevEndDt = (CommonData._WORKBOOK.Sheets[_tmpGlbPrevEndDtLoc[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpGlbPrevEndDtLoc[1]].Value2;
            string _strGlbPrevEndDt = Convert.ToString(_objGlbPrevEndDt);

            DateTime _datGlblPrevEndDt = DateTime.MinValue;
            if (_objGlbPrevEndDt is double)
                _datGlblPrevEndDt = DateTime.FromOADate((double)_objGlbPrevEndDt);
            else if (_strGlbPrevEndDt != null)
            {
                for (int i = _strGlbPrevEndDt.Length; i >= 0; i--)
                {
                    string _strDateFormat = _strGlbPrevEndDt.Substring(0, i);

                    DateTime.TryParse(_strDateFormat, out _datGlblPrevEndDt);

                    if (_datGlblPrevEndDt.Year >= 1900)
                        break;
                }
            }
            return _datGlblPrevEndDt;
        }


        /// <summary>
        /// This methodd will return the PreviousTo Previous 
        /// Start Date for an iFiled Document.
        /// </summary>
        public static DateTime GlobalPreviousToPreviousStartDate()
        {
            // Same steps as GlobalCurrentStartDate, reading the location held in the
            // PrevToPrevStartDate setting.
            string _strGlbPrev2PrevStrtDtLoc = CommonData._APPCONFIG.PrevToPrevStartDate;
            string[] _tmpGlbPrev2PrevStrtDtLoc = _strGlbPrev2PrevStrtDtLoc.Split(GetPlaceholderValue.Exclamation);
            object _objGlbPrev2PrevStrtDt = (CommonData._WORKBOOK.Sheets[_tmpGlbPrev2PrevStrtDtLoc[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpGlbPrev2PrevStrtDtLoc[1]].Value2;
            string _strGlbPrev2PrevStrtDt = Convert.ToString(_objGlbPrev2PrevStrtDt);

            DateTime _datGlbPrev2PrevStrtDt = DateTime.MinValue;
            if (_objGlbPrev2PrevStrtDt is double)
                _datGlbPrev2PrevStrtDt = DateTime.FromOADate((double)_objGlbPrev2PrevStrtDt);
            else if (_strGlbPrev2PrevStrtDt != null)
            {
                for (int i = _strGlbPrev2PrevStrtDt.Length; i >= 0; i--)
                {
                    string _strDateFormat = _strGlbPrev2PrevStrtDt.Substring(0, i);

                    DateTime.TryParse(_strDateFormat, out _datGlbPrev2PrevStrtDt);

                    if (_datGlbPrev2PrevStrtDt.Year >= 1900)
                        break;
                }
            }
            return _datGlbPrev2PrevStrtDt;
        }

        /// <summary>
        /// This methodd will return the Previous to Previous 
        /// End Date for an iFiled Document.
        /// </summary>
        public static DateTime GlobalPreviousToPreviousEndDate()
        {
            // Same steps as GlobalCurrentStartDate, reading the location held in the
            // PrevToPrevEndDate setting.
            string _strGlbPrev2PrevEndDtLoc = CommonData._APPCONFIG.PrevToPrevEndDate;
            string[] _tmpGlbPrev2PrevEndDtLoc = _strGlbPrev2PrevEndDtLoc.Split(GetPlaceholderValue.Exclamation);
            object _objGlbPrev2PrevEndDt = (CommonData._WORKBOOK.Sheets[_tmpGlbPrev2PrevEndDtLoc[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpGlbPrev2PrevEndDtLoc[1]].Value2;
            string _strGlbPrev2PrevEndDt = Convert.ToString(_objGlbPrev2PrevEndDt);

            DateTime _datGlbPrev2PrevEndDt = DateTime.MinValue;
            if (_objGlbPrev2PrevEndDt is double)
                _datGlbPrev2PrevEndDt = DateTime.FromOADate((double)_objGlbPrev2PrevEndDt);
            else if (_strGlbPrev2PrevEndDt != null)
            {
                for (int i = _strGlbPrev2PrevEndDt.Length; i >= 0; i--)
                {
                    string _strDateFormat = _strGlbPrev2PrevEndDt.Substring(0, i);

                    DateTime.TryParse(_strDateFormat, out _datGlbPrev2PrevEndDt);

                    if (_datGlbPrev2PrevEndDt.Year >= 1900)
                        break;
                }
            }
            return _datGlbPrev2PrevEndDt;
        }

        /// <summary>
        /// To Write Current StartDate-EndDate Format
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentYearDatePrevStatus()
        {
            string strstartDate = string.Empty;
            string strEndDate = string.Empty;
            string strCurrentYrPrevStDt;
            
            // Each date is fetched twice, once for the test and once for formatting, so the
            // workbook cell is read and parsed twice per date.
            if (GlobalCurrentStartDate() != DateTime.MinValue)
            {
                // In the "dd/MM/yyyy" pattern the '/' is the current culture's date separator, so
                // under a culture that uses '/' the output looks like "01/04/2023".
                strstartDate =GlobalCurrentStartDate().ToString("dd/MM/yyyy");
            }
    
            if (GlobalCurrentEndDate() != DateTime.MinValue)
            {
                strEndDate = GlobalCurrentEndDate().ToString("dd/MM/yyyy");
            }

            // The range text is only built when both dates were found, for example
            // "01/04/2023-31/03/2024"; if either date is missing the method returns null, not a
            // half-filled string.
            if (strstartDate != string.Empty && strEndDate != string.Empty)
            {
                strCurrentYrPrevStDt = strstartDate + "-" + strEndDate;
            }
            else
            {
                strCurrentYrPrevStDt = null;
            }
            return strCurrentYrPrevStDt;
        }


        /// <summary>
        /// To Write Previous StartDate-EndDate Format
        /// </summary>
        /// <returns></returns>
        public static string GetPreviousYearDatePrevStatus()
        {
            string strstartDate = string.Empty;
            string strEndDate = string.Empty;
            string strPreviousYrPrevStDt;

            // Same steps as GetCurrentYearDatePrevStatus, using the previous start and end dates.
            if (GlobalPreviousStartDate() != DateTime.MinValue)
            {
                strstartDate = GlobalPreviousStartDate().ToString("dd/MM/yyyy");
            }

            if (GlobalPreviousEndDate() != DateTime.MinValue)
            {
                strEndDate = GlobalPreviousEndDate().ToString("dd/MM/yyyy");
            }

            if (strstartDate != string.Empty && strEndDate != string.Empty)
            {
                strPreviousYrPrevStDt = strstartDate + "-" + strEndDate;
            }
            else
            {
                strPreviousYrPrevStDt = null;
            }
            return strPreviousYrPrevStDt;
        }

        /// <summary>
        /// This methodd will return the Global
        /// Unit for an iFiled Document.
        /// </summary>
        public static string GlobalUnit()
        {
            // Returns the configured cell's value as text, using the same "Sheet!Cell" lookup as
            // the date readers but with no parsing.
            string _strGlbUnLoc = CommonData._APPCONFIG.GlobalUnit;
            string[] _tmpGlbUnLoc = _strGlbUnLoc.Split(GetPlaceholderValue.Exclamation);
            object _objGlbUn = (CommonData._WORKBOOK.Sheets[_tmpGlbUnLoc[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpGlbUnLoc[1]].Value2;

            // An empty cell gives null; any other value, numeric or text, is returned through its
            // ToString form.
            if (_objGlbUn != null)
            {
                string _strGlbUn = _objGlbUn.ToString();
                return _strGlbUn;
            }
            return null;
        }

        /// <summary>
        /// This methodd will return the Global
        /// Scale for an iFiled Document.
        /// </summary>
        public static string GlobalScale()
        {
            string _strGlbSclLoc = CommonData._APPCONFIG.GlobalScale;
            string[] _tmpGlbSclLoc = _strGlbSclLoc.Split(GetPlaceholderValue.Exclamation);
            object _objGlbScl = (CommonData._WORKBOOK.Sheets[_tmpGlbSclLoc[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpGlbSclLoc[1]].Value2;

            if (_objGlbScl != null)
            {
                string _strGlbScale = _objGlbScl.ToString();
                return _strGlbScale;
            }
            return null;
        }

        /// <summary>
        /// This methodd will return the Identifier
        /// for an iFiled Document.
        /// </summary>
        /// <returns></returns>
        public static string GetIdentifier()
        {
            // Reads the identifier cell in the same way, then passes the text through
            // ExtensionMethods.GetLastCharUpper before returning it; an empty cell gives null.
            string _strIdentifierLoc = CommonData._APPCONFIG.IdentifierCell;
            string[] _tmpIdentifierLoc = _strIdentifierLoc.Split(GetPlaceholderValue.Exclamation);
            object _objIdentifier = (CommonData._WORKBOOK.Sheets[_tmpIdentifierLoc[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpIdentifierLoc[1]].Value2;

            if (_objIdentifier != null)
            {
                //Added to modify Identifier as IN
                string _strGlbUn = ExtensionMethods.GetLastCharUpper(_objIdentifier.ToString());
                return _strGlbUn;
            }
            return null;
        }

        /// <summary>
        /// This methodd will return the Identifier
        /// for restated status
        /// </summary>
        /// <returns></returns>
        public static string GetRestatedStatus()
        {
            // Same lookup as GlobalUnit, reading the location held in the RestatedStatus setting.
            string _strRestated = CommonData._APPCONFIG.RestatedStatus;
            string[] _tmpRestated= _strRestated.Split(GetPlaceholderValue.Exclamation);
            object _objrestated = (CommonData._WORKBOOK.Sheets[_tmpRestated[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpRestated[1]].Value2;

            if (_objrestated != null)
            {
                string _strRestatedSts = _objrestated.ToString();
                return _strRestatedSts;
            }
            return null;
        }

        /// <summary>
        /// This methodd will return the Identifier
        /// for Consolidated status
        /// </summary>
        /// <returns></returns>
        public static string GetNatureofReport()
        {
            // Same lookup as GlobalUnit, reading the location held in the ConsolidatedStatus
            // setting.
            string _strNatureofReport = CommonData._APPCONFIG.ConsolidatedStatus;
            string[] _tmpNatureofReport = _strNatureofReport.Split(GetPlaceholderValue.Exclamation);
            object _objNatureofReport = (CommonData._WORKBOOK.Sheets[_tmpNatureofReport[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpNatureofReport[1]].Value2;

            if (_objNatureofReport != null)
            {
                string _strNatReportSts = _objNatureofReport.ToString();
                return _strNatReportSts;
            }
            return null;
        }

        /// <summary>
        /// This methodd will return the Identifier
        /// for IPO status
        /// </summary>
        /// <returns></returns>
        public static string GetIPOStatus()
        {
			// GLOB A6.1.0.0 Defect No 86012
            string _strIPO = CommonData._APPCONFIG.IPOStatus;
            // Same lookup as GlobalUnit, reading the location held in the IPOStatus setting.
            string[] _tmplstIPO = _strIPO.Split(GetPlaceholderValue.Exclamation);
            object _objIpo = (CommonData._WORKBOOK.Sheets[_tmplstIPO[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmplstIPO[1]].Value2;

            if (_objIpo != null)
            {
                string _strIpoSts = _objIpo.ToString();
                return _strIpoSts;
            }
            return null;
        }

        /// <summary>
        /// This methodd will return the Identifier
        /// for Taxonomy version.
        /// </summary>
        /// <returns></returns>
        public static string GetTaxonomyVersion()
        {
            // GLOB A6.1.0.0 Defect No 86012
            string _strTaxoVersion = CommonData._APPCONFIG.TaxonomyVersion;
            // Same lookup as GlobalUnit, reading the location held in the TaxonomyVersion setting.
            string[] _tmpTaxoVersion = _strTaxoVersion.Split(GetPlaceholderValue.Exclamation);
            object _objTaxoVersion = (CommonData._WORKBOOK.Sheets[_tmpTaxoVersion[0]] as Microsoft.Office.Interop.Excel.Worksheet).Range[_tmpTaxoVersion[1]].Value2;

            if (_objTaxoVersion != null)
            {
                string _strTaxoVersionSts = _objTaxoVersion.ToString();
                return _strTaxoVersionSts;
            }
            return null;
        }


        //Added to get typeddimension and explicit dimension for the data stored cell. TypedDimension cell has higher precedence than the explicit dim cell.
        public static List<DomainElement> GetTypedDimensionDomainForCell(string column, int row, 
            ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            // Result list; the left-side dimensions are added first and the top-side ones after,
            // and an empty list (never null) comes back when neither side yields any.
            List<DomainElement> dim = new List<DomainElement>();
           
            // Cell addresses are built by string concatenation: the left domain column letter plus
            // the data row, for example "B" + 12 gives "B12"; the top domain row is likewise
            // appended to the data column.
            object valLft = ws.Range[(lytDet.GetLeftDomainCol()) + row].Value2;
            object valTop = ws.Range[column + (lytDet.GetTopDomainRow())].Value2;
            string strDom = string.Empty;

            List<DomainElement> lstDim;
            List<Placeholder> lftPlc;


            if (valLft != null)
            {
                strDom = valLft.ToString();
                // The left domain cell holds an encoded list of domain entries that
                // DomainElement.GetDomainList splits; position in that list matters, because it
                // pairs with position in the placeholder list below.
                lstDim = DomainElement.GetDomainList(strDom);

                // Left-side placeholders carrying the domain tag; their order must line up with
                // the order of entries in lstDim.
                lftPlc = lytDet.GetPlaceholderInRegion(lytDet.docParseConfigurationL0Parsing.Domain.Tag, PlaceholderType.Left);

                // Entry i is paired with placeholder lftPlc[i], so lftPlc needs at least as many
                // items as lstDim has, or the indexer throws.
                for (int i = 0; i < lstDim.Count; i++)
                {
                    if (!lstDim[i].IsDomainElementEmpty())
                    {
                        // The label for this dimension sits where the placeholder's column crosses
                        // the data row.
                        object valDomLft = ws.Range[lftPlc[i].StartCol + row].Value2;
                        // Empty label cells and cells labelled "Total" are skipped, so totals
                        // carry no typed dimension member.
                        if (valDomLft != null && valDomLft.ToString() != GetPlaceholderValue.TotalDom)
                        {
                            DomainElement dimInfo = new DomainElement();
                            string strHrfLabRol = lytDet.GetHycDimensionForDomainPlaceholder(lftPlc[i], ref ws);

                            // The placeholder's text is split with S_HycDimDom as a regular
                            // expression pattern and the second piece becomes the dimension
                            // reference; the separator must occur in the text or index 1 does not
                            // exist.
                            dimInfo.DimHref = System.Text.RegularExpressions.Regex.Split(strHrfLabRol, DomainElement.S_HycDimDom)[1];
                            dimInfo.LabelValue = valDomLft.ToString();

                            dim.Add(dimInfo);
                        }
                    }
                }
            }

            // Same pairing as for the left side, but the label sits where the data column crosses
            // each top placeholder's start row.
            if (valTop != null)
            {
                strDom = valTop.ToString();
                lstDim = DomainElement.GetDomainList(strDom);

                List<Placeholder> topPlc = lytDet.GetPlaceholderInRegion(lytDet.docParseConfigurationL0Parsing.Domain.Tag, PlaceholderType.Top);

                for (int i = 0; i < lstDim.Count; i++)
                {
                    if (!lstDim[i].IsDomainElementEmpty())
                    {
                        object valDomTop = ws.Range[column + topPlc[i].StartRow].Value2;
                        if (valDomTop != null && valDomTop.ToString() != GetPlaceholderValue.TotalDom)
                        {
                            DomainElement dimInfo = new DomainElement();
                            string strHrfLabRol = lytDet.GetHycDimensionForDomainPlaceholder(topPlc[i], ref ws);

                            dimInfo.DimHref = System.Text.RegularExpressions.Regex.Split(strHrfLabRol, DomainElement.S_HycDimDom)[1];
                            dimInfo.LabelValue = valDomTop.ToString();

                            dim.Add(dimInfo);
                        }
                    }
                }
            }

            return dim;
        }

        /// <summary>
        /// For TT 80391 Added for Checking for the DimensionTag 
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="ws"></param>
        /// <param name="lytDet"></param>
        /// <returns></returns>
        public static List<DomainElement> GetDimensionDomainForCell(string column, int row,
            ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            // Unlike the typed variant, this returns the encoded domain entries themselves,
            // without reading any label cells.
            object valLft = ws.Range[(lytDet.GetLeftDomainCol()) + row].Value2;
            object valTop = ws.Range[column + (lytDet.GetTopDomainRow())].Value2;
            string strDom = "";

            if (valLft != null)
                strDom = valLft.ToString();

            // When both sides have text they are joined with S_DimCom so GetDomainList parses them
            // as one list, left entries first; for left "X" and top "Y" the parsed text is "X" +
            // S_DimCom + "Y".
            if (valTop != null)
            {
                if (strDom == string.Empty)
                    strDom = valTop.ToString();
                else
                    strDom += DomainElement.S_DimCom + valTop.ToString();
            }

            if (strDom != "")
            {
                List<DomainElement> lstDim = DomainElement.GetDomainList(strDom);

                // Removes empty entries in place; stepping i back after RemoveAt makes the loop
                // recheck the entry that shifted into the freed slot, so two empty entries in a
                // row are both removed.
                for (int i = 0; i < lstDim.Count; i++)
                {
                    if (lstDim[i].IsDomainElementEmpty())
                    {
                        lstDim.RemoveAt(i);
                        i--;
                    }
                }

                // Callers get null, not an empty list, both when no domain text exists and when
                // every entry was empty.
                if (lstDim.Count == 0)
                    return null;

                return lstDim;
            }

            return null;
        }

        /// <summary>
        /// This methodd will return the domain 
        /// element for the cell
        /// </summary>
        public static DomainElement GetDomainElementForCell(string column, int row, 
            Microsoft.Office.Interop.Excel.Worksheet ws, LayoutDetails lytDet)
        {
            DomainElement domEle = null;
            try
            {
                // A null layout, empty column or row below 1 skips all work and returns null.
                if (lytDet != null && !String.IsNullOrEmpty(column) && row > 0)
                {
                    LayoutEditorBL layout = new LayoutEditorBL();
                    Placeholder _tmpPlc = layout.GetPlaceholderForCell(column, row, ref lytDet);

                    // The cell's placeholder qualifies only when its id equals "#DOM#" and also
                    // equals the DomainPlaceholderId document setting, so the setting must hold
                    // "#DOM#" for any result.
                    if (_tmpPlc != null && _tmpPlc.PlaceholderId == Gen_Util.GetValueFromDocumentConfig("DomainPlaceholderId")
                                        && _tmpPlc.PlaceholderId == "#DOM#")
                    {
                        // A horizontal domain placeholder is searched among the top placeholders
                        // and reads the top domain row; otherwise the left placeholders and the
                        // left domain column are used.
                        if (lytDet.IsPlaceholderHorizontal(_tmpPlc))
                        {
                            List<Placeholder> topPlc = lytDet.TopPlaceholders();
                            List<Placeholder> lstPlc = topPlc.FindAll(p => p.PlaceholderId == Gen_Util.GetValueFromDocumentConfig("DomainPlaceholderId") 
                                                                                        && p.PlaceholderId == "#DOM#");

                            if (lstPlc != null)
                            {
                                // The placeholder's position among the qualifying domain
                                // placeholders picks which entry of the encoded domain text is
                                // returned; for example the second top domain placeholder gives
                                // entry 1.
                                int dmOrd = lstPlc.IndexOf(_tmpPlc);
                                if (dmOrd >= 0 && dmOrd < lstPlc.Count)
                                {
                                    // The encoded domain text is read from the data column at the
                                    // top domain row and the entry at position dmOrd is taken from
                                    // it.
                                    string strDims = ExtensionMethods.ToNullString(ws.Range[column + lytDet.GetTopDomainRow()].Value2);
                                    domEle = DomainElement.GetDomainElement(strDims, dmOrd);
                                }
                            }
                        }
                        else
                        {
                            List<Placeholder> lftPlc = lytDet.LeftPlaceholders();
                            List<Placeholder> lstPlc = lftPlc.FindAll(p => p.PlaceholderId == Gen_Util.GetValueFromDocumentConfig("DomainPlaceholderId") 
                                                                                        && p.PlaceholderId == "#DOM#");

                            if (lstPlc != null)
                            {
                                int dmOrd = lstPlc.IndexOf(_tmpPlc);
                                if (dmOrd >= 0 && dmOrd < lstPlc.Count)
                                {
                                    // Same as the horizontal branch, reading the encoded text from
                                    // the left domain column at the data row.
                                    string strDims = ExtensionMethods.ToNullString(ws.Range[lytDet.GetLeftDomainCol() + row].Value2);
                                    domEle = DomainElement.GetDomainElement(strDims, dmOrd);
                                }
                            }
                        }
                    }
                }
            }
            catch { domEle = null; }

            // Any exception in the lookup is caught and turned into a null result, so callers
            // cannot tell a failure from a cell with no domain placeholder.
            return domEle;
        }

        public static List<DomainElement> GetLftDimenstionDomainForCell(string column, int row,
            ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            // Left-only form of GetDimensionDomainForCell: reads just the left domain column at
            // the data row, removes empty entries and returns null when none remain.
            object valLft = ws.Range[(lytDet.GetLeftDomainCol()) + row].Value2;
            
            string strDom = string.Empty;

            if (valLft != null)
                strDom = valLft.ToString();

            if (strDom != string.Empty)
            {
                List<DomainElement> lstDim = DomainElement.GetDomainList(strDom);

                // Same in-place removal as in GetDimensionDomainForCell; the step back keeps
                // adjacent empty entries from being skipped.
                for (int i = 0; i < lstDim.Count; i++)
                {
                    if (lstDim[i].IsDomainElementEmpty())
                    {
                        lstDim.RemoveAt(i);
                        i--;
                    }
                }

                if (lstDim.Count == 0)
                    return null;

                return lstDim;
            }

            return null;
        }

        public static List<DomainElement> GetTopDimensionDomainForCell(string column, int row,
            ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            // Top-only form of GetDimensionDomainForCell: reads just the data column at the top
            // domain row, removes empty entries and returns null when none remain.
            object valTop = ws.Range[column + (lytDet.GetTopDomainRow())].Value2;
            string strDom = string.Empty;

            if (valTop != null)
                strDom = valTop.ToString();

            if (strDom != string.Empty)
            {
                List<DomainElement> lstDim = DomainElement.GetDomainList(strDom);

                for (int i = 0; i < lstDim.Count; i++)
                {
                    if (lstDim[i].IsDomainElementEmpty())
                    {
                        lstDim.RemoveAt(i);
                        i--;
                    }
                }

                if (lstDim.Count == 0)
                    return null;

                return lstDim;
            }
            return null;
        }

        /// <summary>
        /// This methodd will return the primary 
        /// element for the cell
        /// </summary>
        public static PrimaryElement GetPrimaryElementForCell(string column, int row,
            ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet, Placeholder prPlc)
        {
            // Makes up to five attempts. An exception triggers CommonData.GcCollect and another
            // try; after the fifth failure the last exception is logged and a generic exception is
            // thrown. A normal return, including null, ends the loop at once.
            int setCount = 0;
            Exception exc = null;
            while (setCount < 5)
            {
                try
                {
                    // Reset on every attempt so that values from a failed try never leak into the
                    // next one.
                    object valLft = null, valTop = null;
                    string strPrimEle = string.Empty, labelValue = string.Empty;
                    int indLvl = 0;

                    // If not Tuple Layout than LeftPrimaryCol + Row for data
                    if (!lytDet.isTupleLayout())
                    {
                        // If not Tuple Layout than LeftPrimaryCol + Row for data
                        valLft = ws.Range[lytDet.GetLeftPrimaryCol() + row].Value2;
                        // Both the left primary column at the data row and the data column at the
                        // top primary row are read; the placeholder's direction below decides
                        // which one is kept.
                        valTop = ws.Range[column + (lytDet.GetTopPrimaryRow())].Value2;

                        // When the caller passes no placeholder, the layout's precedence
                        // placeholder for "#PRIM#" is used; the variable is a parameter, so later
                        // attempts reuse the one found here.
                        if (prPlc == null)
                            prPlc = lytDet.GetPrecedencePlaceholder("#PRIM#");

                        // A vertical primary placeholder drops the top value, and the label and
                        // indent come from the placeholder's column at the data row.
                        if (lytDet.IsPlaceholderVertical(prPlc))
                        {
                            valTop = null;
                            labelValue = Convert.ToString(ExtensionMethods.ToNullString(ws.Range[prPlc.StartCol + row].Value2));
                            // IndentLevel is read as Excel's indent count for that cell and
                            // converted to an int.
                            indLvl = Convert.ToInt32(ExtensionMethods.ToNullString(ws.Range[prPlc.StartCol + row].IndentLevel));

                            // A label starting with "* " gets one extra level, but only if it is
                            // already indented: indent 2 with "* Other" becomes 3, while indent 0
                            // stays 0.
                            if (labelValue != null && (labelValue.StartsWith(GetPlaceholderValue.AsterikSpace) && indLvl > 0))
                                indLvl++;
                        }
                        else
                        {
                            // A horizontal primary placeholder drops the left value and takes the
                            // label from the data column at the placeholder's start row.
                            valLft = null;
                            labelValue = Convert.ToString(ExtensionMethods.ToNullString(ws.Range[column + prPlc.StartRow].Value2));
                            indLvl = Convert.ToInt32(ExtensionMethods.ToNullString(ws.Range[prPlc.StartCol + row].IndentLevel));

                            if (labelValue != null && (labelValue.StartsWith(GetPlaceholderValue.AsterikSpace) && indLvl > 0))
                                indLvl++;
                        }
                    }
                    else
                    {
                        // In a tuple layout the element text comes from the data column at the
                        // tuple relation row, and no label or indent is set.
                        valTop = ws.Range[column + lytDet.GetTupleRelationRow()].Value2;
                        string valColData = valTop.ToNullString();

                        // Only the text after the last ':' is kept; for "a:b:c" the element text
                        // becomes "c". Text without ':' is used whole.
                        if (!string.IsNullOrEmpty(valColData) && valColData.Contains(':'))
                            valTop = valColData.Substring(valColData.LastIndexOf(':') + 1); // colData
                    }

                    if (valLft != null)
                        strPrimEle = valLft.ToString();

                    // The top value is applied after the left one, so it wins if both are still
                    // set.
                    if (valTop != null)
                        strPrimEle = valTop.ToString();

                    // An empty element text gives null, which ends the retries; otherwise the
                    // element is built from the text and tagged with its label, indent and cell
                    // position.
                    if (strPrimEle != string.Empty)
                    {
                        PrimaryElement pEl = new PrimaryElement();
                        pEl.SetElHrfLabRol(strPrimEle);
                        pEl.LabelValue = labelValue;
                        pEl.IndentLevel = indLvl;
                        pEl.Row = row;
                        pEl.Column = column;
                        return pEl;
                    }

                    return null;
                }
                catch (Exception exp)
                {
                    // The collection runs before the retry, between failed interop attempts.
                    CommonData.GcCollect();
                    exc = exp;
                    continue;
                }
                finally
                {
                    // The finally block also runs on the returns inside try and on continue, so
                    // every attempt is counted and the loop cannot run more than five times.
                    setCount++;
                }
            }

            if (exc != null)
                ApplicationLog.WriteLog(exc);

            // Reached only after all five attempts threw; the thrown exception carries just the
            // method name, and the cause is logged above.
            throw new Exception("GetPrimaryElementForCell");
        }

        /// <summary>
        /// This methodd will return the local
        /// start date.
        /// </summary>
        public static DateTime GetLayoutStartDate(ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            object cellValue = null;
            // Only the first "#GLSTDT#" placeholder is used; a layout without one gives
            // DateTime.MinValue.
            Placeholder globalStartPlaceholder = lytDet.Placeholders.Find(p => p.PlaceholderId == "#GLSTDT#");
            if (globalStartPlaceholder == null)
            {
                return DateTime.MinValue;
            }

            // The range spans from the placeholder's start cell to its end cell, both built as
            // column letter plus row number, for example "C3" to "C3" for a single cell.
            cellValue = ws.Range[globalStartPlaceholder.StartCol + globalStartPlaceholder.StartRow, globalStartPlaceholder.EndCol + globalStartPlaceholder.EndRow].Value2;
            if (cellValue != null)
            {
                string strDate = cellValue.ToString();

                DateTime date = DateTime.MinValue;
                // The cell text goes straight to TryParse, with no serial number branch and no
                // prefix trimming; text that does not parse whole gives DateTime.MinValue.
                DateTime.TryParse(strDate, out date);

                return date;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// This methodd will return the local
        /// end date.
        /// </summary>
        public static DateTime GetLayoutEndDate(ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            object cellValue = null;
            // Same steps as GetLayoutStartDate, using the first "#GLENDT#" placeholder.
            Placeholder globalEndPlaceholder = lytDet.Placeholders.Find(p => p.PlaceholderId == "#GLENDT#");
            if (globalEndPlaceholder == null)
            {
                return DateTime.MinValue;
            }

            cellValue = ws.Range[globalEndPlaceholder.StartCol + globalEndPlaceholder.StartRow, globalEndPlaceholder.EndCol + globalEndPlaceholder.EndRow].Value2;
            if (cellValue != null)
            {
                string strDate = cellValue.ToString();

                DateTime date = DateTime.MinValue;
                DateTime.TryParse(strDate, out date);

                return date;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// This methodd will return the local
        /// scale.
        /// </summary>
        public static string GetLayoutScale(ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            object cellValue = null;
            // Same range read as GetLayoutStartDate, using the first "#GLSCL#" placeholder, with
            // no parsing.
            Placeholder globalSclPlaceholder = lytDet.Placeholders.Find(p => p.PlaceholderId == "#GLSCL#");
            if (globalSclPlaceholder == null)
            {
                // A missing placeholder gives an empty string while an empty cell gives null, so
                // callers can tell the two cases apart.
                return string.Empty;
            }

            cellValue = ws.Range[globalSclPlaceholder.StartCol + globalSclPlaceholder.StartRow, globalSclPlaceholder.EndCol + globalSclPlaceholder.EndRow].Value2;
            if (cellValue != null)
            {
                string strDate = cellValue.ToString();

                return strDate;
            }
            return null;
        }

        /// <summary>
        /// This methodd will return the local
        /// unit.
        /// </summary>
        public static string GetLayoutUnit(ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            object cellValue = null;
            // Same steps as GetLayoutScale, using the first "#GLUN#" placeholder; missing
            // placeholder gives an empty string, empty cell gives null.
            Placeholder globalUnPlaceholder = lytDet.Placeholders.Find(p => p.PlaceholderId == "#GLUN#");
            if (globalUnPlaceholder == null)
            {
                return string.Empty;
            }

            cellValue = ws.Range[globalUnPlaceholder.StartCol + globalUnPlaceholder.StartRow, globalUnPlaceholder.EndCol + globalUnPlaceholder.EndRow].Value2;
            if (cellValue != null)
            {
                string strDate = cellValue.ToString();

                return strDate;
            }
            return null;
        }

        /// <summary>
        /// This methodd will return the start
        /// date for the cell based on the local
        /// placeholder story.
        /// </summary>
        public static DateTime GetLocalStartDate(string column, int row,
            ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            // Finds every "#STDT#" placeholder in the layout; none gives DateTime.MinValue.
            List<Placeholder> lstStrtPlaceholders = lytDet.Placeholders.FindAll(p => p.PlaceholderId == "#STDT#");
            object cellValue = null;

            if (lstStrtPlaceholders.Count == 0)
            {
                return DateTime.MinValue;
            }

            if (lstStrtPlaceholders.Count > 0)
            {
                Placeholder targetPlaceholder = null;
                // With one placeholder it is used as is; with two, the one whose Precedence flag
                // is set is used. With more than two no placeholder is chosen.
                if (lstStrtPlaceholders.Count == 1)
                {
                    targetPlaceholder = lstStrtPlaceholders[0];
                }
                else if (lstStrtPlaceholders.Count == 2)
                {
                    Placeholder precedencePlaceholder = lstStrtPlaceholders.Find(p => p.Precedence);
                    targetPlaceholder = precedencePlaceholder;
                }

                // A vertical placeholder is read where its column crosses the data row; a
                // horizontal one where the data column crosses its start row. The horizontal read
                // comes second, so it wins if both tests hold.
                if (lytDet.IsPlaceholderVertical(targetPlaceholder))
                    cellValue = ws.Range[targetPlaceholder.StartCol + row].Value2;
                if (lytDet.IsPlaceholderHorizontal(targetPlaceholder))
                    cellValue = ws.Range[column + targetPlaceholder.StartRow].Value2;
            }

            // Parsed with TryParse only, so unparseable or serial number text gives
            // DateTime.MinValue.
            if (cellValue != null)
            {
                string strDate = cellValue.ToString();

                DateTime date = DateTime.MinValue;
                DateTime.TryParse(strDate, out date);
                return date;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// This methodd will return the end
        /// date for the cell based on the local
        /// placeholder story.
        /// </summary>
        public static DateTime GetLocalEndDate(string column, int row,
            ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            // Same selection and reading as GetLocalStartDate, using the "#ENDT#" placeholders.
            List<Placeholder> lstStrtPlaceholders = lytDet.Placeholders.FindAll(p => p.PlaceholderId == "#ENDT#");
            object cellValue = null;

            if (lstStrtPlaceholders.Count == 0)
            {
                return DateTime.MinValue;
            }

            if (lstStrtPlaceholders.Count > 0)
            {
                Placeholder targetPlaceholder = null;
                if (lstStrtPlaceholders.Count == 1)
                {
                    targetPlaceholder = lstStrtPlaceholders[0];
                }
                else if (lstStrtPlaceholders.Count == 2)
                {
                    Placeholder precedencePlaceholder = lstStrtPlaceholders.Find(p => p.Precedence);
                    targetPlaceholder = precedencePlaceholder;
                }

                if (lytDet.IsPlaceholderVertical(targetPlaceholder))
                    cellValue = ws.Range[targetPlaceholder.StartCol + row].Value2;
                if (lytDet.IsPlaceholderHorizontal(targetPlaceholder))
                    cellValue = ws.Range[column + targetPlaceholder.StartRow].Value2;
            }

            if (cellValue != null)
            {
                string strDate = cellValue.ToString();

                DateTime date = DateTime.MinValue;
                DateTime.TryParse(strDate, out date);
                return date;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// This methodd will return the local
        /// scale for the cell based on the local
        /// placeholder story.
        /// </summary>
        public static string GetLocalScale(string column, int row,
            ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            // Same selection and reading as GetLocalStartDate, using the "#SCL#" placeholders, and
            // returns the raw cell text.
            List<Placeholder> lstStrtPlaceholders = lytDet.Placeholders.FindAll(p => p.PlaceholderId == "#SCL#");
            object cellValue = null;

            // Unlike GetLayoutScale, a layout with no such placeholder gives null here, the same
            // as an empty cell.
            if (lstStrtPlaceholders.Count == 0)
            {
                return null;
            }

            if (lstStrtPlaceholders.Count > 0)
            {
                Placeholder targetPlaceholder = null;
                if (lstStrtPlaceholders.Count == 1)
                {
                    targetPlaceholder = lstStrtPlaceholders[0];
                }
                else if (lstStrtPlaceholders.Count == 2)
                {
                    Placeholder precedencePlaceholder = lstStrtPlaceholders.Find(p => p.Precedence);
                    targetPlaceholder = precedencePlaceholder;
                }

                if (lytDet.IsPlaceholderVertical(targetPlaceholder))
                    cellValue = ws.Range[targetPlaceholder.StartCol + row].Value2;
                if (lytDet.IsPlaceholderHorizontal(targetPlaceholder))
                    cellValue = ws.Range[column + targetPlaceholder.StartRow].Value2;
            }

            if (cellValue != null)
            {
                string strDate = cellValue.ToString();

                return strDate;
            }
            return null;
        }

        /// <summary>
        /// This methodd will return the local
        /// unit for the cell based on the local
        /// placeholder story.
        /// </summary>
        public static string GetLocalUnit(string column, int row,
            ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet)
        {
            // Same selection and reading as GetLocalScale, using the "#UN#" placeholders; no
            // placeholder or an empty cell gives null.
            List<Placeholder> lstStrtPlaceholders = lytDet.Placeholders.FindAll(p => p.PlaceholderId == "#UN#");
            object cellValue = null;

            if (lstStrtPlaceholders.Count == 0)
            {
                return null;
            }

            if (lstStrtPlaceholders.Count > 0)
            {
                Placeholder targetPlaceholder = null;
                if (lstStrtPlaceholders.Count == 1)
                {
                    targetPlaceholder = lstStrtPlaceholders[0];
                }
                else if (lstStrtPlaceholders.Count == 2)
                {
                    Placeholder precedencePlaceholder = lstStrtPlaceholders.Find(p => p.Precedence);
                    targetPlaceholder = precedencePlaceholder;
                }

                if (lytDet.IsPlaceholderVertical(targetPlaceholder))
                    cellValue = ws.Range[targetPlaceholder.StartCol + row].Value2;
                if (lytDet.IsPlaceholderHorizontal(targetPlaceholder))
                    cellValue = ws.Range[column + targetPlaceholder.StartRow].Value2;
            }

            if (cellValue != null)
            {
                string strDate = cellValue.ToString();

                return strDate;
            }
            return null;
        }
        #endregion

    }
}
