/*
 * Reads reporting-period dates, unit, scale and an identifier from workbook cells whose
 * "Sheet!Cell" addresses come from CommonData._APPCONFIG. It also reads per-cell domain lists,
 * primary elements and local date, scale and unit values from a worksheet, with positions taken
 * from the placeholders in a LayoutDetails. The global date readers turn either an Excel serial
 * number or parseable text into a DateTime and return DateTime.MinValue for empty cells or years
 * before 1900. For short text dates they follow the config cell's formula to the cell it points at
 * and rewrite that cell as dd/MM/yyyy. The global readers need CommonData._WORKBOOK and _APPCONFIG
 * to be set before any call, and the layout and local readers need a populated LayoutDetails.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Stateless helper class: every member is static and reads the shared CommonData workbook or
    /// the worksheet and layout passed in, so callers need no instance.
    /// </summary>
    class GetPlaceholderValue
    {
        /// <summary>
        /// Returns the current period start date from the cell named by
        /// _APPCONFIG.CurrentStartDate, or DateTime.MinValue when the cell is empty, unparseable or
        /// earlier than 1900; short text dates are also written back in normalized form to the cell
        /// the config cell refers to.
        /// </summary>
        public static System.DateTime GlobalCurrentStartDate()
        {
            
            // Splits the configured address on '!' so that cellAdd[0] is the sheet name and
            // cellAdd[1] the cell, e.g. "Setup!B3" gives ["Setup", "B3"]; the address must contain
            // a '!', otherwise cellAdd[1] is out of range.
            String[] cellAdd = CommonData._APPCONFIG.CurrentStartDate.Split('!');
            // Value2 returns the raw cell value without Date conversion, so a date-formatted cell
            // arrives as a double serial number and a text cell as a string.
            object objStartDate = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Value2;
         
            if (objStartDate != null)
            {
                string strStartDate = objStartDate.ToString();
                DateTime _startDate = DateTime.MinValue;
                // The TryParse result is ignored; when parsing fails _startDate keeps
                // DateTime.MinValue (year 1), which the Year check below turns into a MinValue
                // return. Parsing uses the current culture.
                DateTime.TryParse(strStartDate, out _startDate);
                // A numeric cell overrides the text parse, because its ToString is just the serial
                // number; FromOADate counts days from the OLE Automation base, with the fractional
                // part as the time of day.
                if (objStartDate is double)
                    _startDate = DateTime.FromOADate((double)objStartDate);
                // One check rejects both failed parses (year 1) and serials below 2.0, which
                // FromOADate places in 1899 or earlier.
                if (_startDate.Year<1900)               
                   return System.DateTime.MinValue;
                // Only text values shorter than ten characters, i.e. shorter than the full
                // dd/MM/yyyy form, and not numeric serials, trigger the rewrite; numeric cells and
                // ten-character text are returned untouched.
                if (strStartDate.Length < 10 && !(objStartDate is double))
                {
                    // The config cell is expected to hold a formula such as "=Data!C4"; its
                    // Formula text, not its value, gives the real source cell.
                    var formula = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Formula;
                    // The formula must contain a '!', otherwise strFormula[1] is out of range.
                    string[] strFormula = formula.ToString().Split('!');
                    // Replace strips the leading '=' and Trim removes the quotes Excel puts around
                    // sheet names with spaces, e.g. "='Period Data'!C4" gives sheet "Period Data"
                    // and cell "C4".
                    Range rn = ((Worksheet)CommonData._WORKBOOK.Sheets[strFormula[0].Replace("=", "").Trim('\'')]).get_Range(strFormula[1], System.Type.Missing);
                    // In the format string "/" is the culture's date separator, so the written
                    // text follows the current culture's separator with day first, month second
                    // and four-digit year.
                    rn.Value2 = _startDate.ToString("dd/MM/yyyy");
                }
                // The value returned is the parsed date, not a re-read of the cell just written.
                return _startDate;
            }
            else
                return System.DateTime.MinValue;
        }

        /// <summary>
        /// Same steps as GlobalCurrentStartDate, reading the address in _APPCONFIG.CurrentEndDate:
        /// empty, unparseable or pre-1900 values give DateTime.MinValue, and short text dates are
        /// rewritten through the config cell's formula.
        /// </summary>
        public static System.DateTime GlobalCurrentEndDate()
        {
            
            // Needs a '!' in the configured address; cellAdd[0] is the sheet and cellAdd[1] the
            // cell.
            String[] cellAdd = CommonData._APPCONFIG.CurrentEndDate.Split('!');
            object objEndDate = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Value2;
          
            if (objEndDate != null)
            {
                string strEndDate = objEndDate.ToString();
                DateTime _endDate = DateTime.MinValue;
                DateTime.TryParse(strEndDate, out _endDate);
                // A numeric serial takes precedence over the culture-based text parse above.
                if (objEndDate is double)
                    _endDate = DateTime.FromOADate((double)objEndDate);
                if( _endDate.Year < 1900)   
                    return System.DateTime.MinValue;
                // Rewrites the referenced source cell only for text shorter than ten characters
                // that parsed to a year of 1900 or later.
                if (strEndDate.Length < 10 && !(objEndDate is double))
                {
                    var formula = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Formula;
                    string[] strFormula = formula.ToString().Split('!');
                    Range rn = ((Worksheet)CommonData._WORKBOOK.Sheets[strFormula[0].Replace("=", "").Trim('\'')]).get_Range(strFormula[1], System.Type.Missing);
                    rn.Value2 = _endDate.ToString("dd/MM/yyyy");
                }
                return _endDate;
            }
            else
                return System.DateTime.MinValue;  
        }

        /// <summary>
        /// Maps one of six fixed tags to a formula that links to the configured date cell, e.g. tag
        /// "Current StartDate" with address "Setup!B3" gives "=Setup!B3"; tags are matched exactly
        /// and case-sensitively.
        /// </summary>
        public static string GlobalDateFormula(string strTag)
        {
            // Starts as an empty array; each branch replaces it with the split config address.
            string[] cellAdd = { };
            if (strTag == "Current StartDate")
            {
                cellAdd = CommonData._APPCONFIG.CurrentStartDate.Split('!');
                // Split never returns null, so this test always passes and a matched tag always
                // returns its formula; cellAdd[1] still needs a '!' in the address.
                if (cellAdd!=null)
                {
                    // The sheet name is joined as it stands, with no quotes added.
                    string dateFormula = "=" + cellAdd[0] + "!" + cellAdd[1];
                    return dateFormula;
                }
            }               
            else if (strTag == "Current EndDate")
            {
                cellAdd = CommonData._APPCONFIG.CurrentEndDate.Split('!');
                if (cellAdd!=null)
                {
                    string dateFormula = "=" + cellAdd[0] + "!" + cellAdd[1];
                    return dateFormula;
                }

            }
            else if (strTag == "Previous StartDate")
            {
                cellAdd = CommonData._APPCONFIG.PreviousStartDate.Split('!');
                if (cellAdd != null)
                {
                    string dateFormula = "=" + cellAdd[0] + "!" + cellAdd[1];
                    return dateFormula;
                }

            }
            else if (strTag == "Previous EndDate")
            {
                cellAdd = CommonData._APPCONFIG.PreviousEndDate.Split('!');
                if (cellAdd != null)
                {
                    string dateFormula = "=" + cellAdd[0] + "!" + cellAdd[1];
                    return dateFormula;
                }

            }
            else if (strTag == "PrevToPrev StartDate")
            {
                cellAdd = CommonData._APPCONFIG.PrevToPrevStartDate.Split('!');
                if (cellAdd != null)
                {
                    string dateFormula = "=" + cellAdd[0] + "!" + cellAdd[1];
                    return dateFormula;
                }

            }
            else if (strTag == "PrevToPrev EndDate")
            {
                cellAdd = CommonData._APPCONFIG.PrevToPrevEndDate.Split('!');
                if (cellAdd != null)
                {
                    string dateFormula = "=" + cellAdd[0] + "!" + cellAdd[1];
                    return dateFormula;
                }

            }
            // Reached only when strTag matches none of the six tags; callers get an empty string,
            // not null.
            return "";
        }

        /// <summary>
        /// Previous-period start date from _APPCONFIG.PreviousStartDate, using the same serial/text
        /// handling, MinValue fallbacks and short-text rewrite as the current-period readers.
        /// </summary>
        public static System.DateTime GlobalPreviousStartDate()
        {
            
            String[] cellAdd = CommonData._APPCONFIG.PreviousStartDate.Split('!');
            object objStartDate = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Value2;
            
            if (objStartDate != null)
            {
                string strStartDate = objStartDate.ToString();
                DateTime _startDate = DateTime.MinValue;
                // A failed parse leaves DateTime.MinValue, which is caught by the year check.
                DateTime.TryParse(strStartDate, out _startDate);
                if (objStartDate is double)
                    _startDate = DateTime.FromOADate((double)objStartDate);
                if (_startDate.Year < 1900)
                    return System.DateTime.MinValue;
                // The rewrite goes to the cell named in the config cell's formula, not to the
                // config cell itself, so the link formula survives.
                if (strStartDate.Length < 10 && !(objStartDate is double))
                {
                    var formula = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Formula;
                    string[] strFormula = formula.ToString().Split('!');
                    Range rn = ((Worksheet)CommonData._WORKBOOK.Sheets[strFormula[0].Replace("=", "").Trim('\'')]).get_Range(strFormula[1], System.Type.Missing);
                    rn.Value2 = _startDate.ToString("dd/MM/yyyy");
                }
                return _startDate;
            }
            else
                return System.DateTime.MinValue;
        }

        /// <summary>
        /// Previous-period end date from _APPCONFIG.PreviousEndDate; MinValue for empty,
        /// unparseable or pre-1900 values.
        /// </summary>
        public static System.DateTime GlobalPreviousEndDate()
        {
           
            String[] cellAdd = CommonData._APPCONFIG.PreviousEndDate.Split('!');
            object objEndDate = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Value2;
            
            if (objEndDate != null)
            {
                string strEndDate = objEndDate.ToString();
                DateTime _endDate = DateTime.MinValue;
                DateTime.TryParse(strEndDate, out _endDate);
                if (objEndDate is double)
                    _endDate = DateTime.FromOADate((double)objEndDate);
                if( _endDate.Year < 1900)   
                    return System.DateTime.MinValue;
                // Short text only; numeric serials are never written back.
                if (strEndDate.Length < 10 && !(objEndDate is double))
                {
                    var formula = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Formula;
                    string[] strFormula = formula.ToString().Split('!');
                    Range rn = ((Worksheet)CommonData._WORKBOOK.Sheets[strFormula[0].Replace("=", "").Trim('\'')]).get_Range(strFormula[1], System.Type.Missing);
                    rn.Value2 = _endDate.ToString("dd/MM/yyyy");
                }
                return _endDate;
            }
            else
                return System.DateTime.MinValue;
        }
        
         /// <summary>
         /// Start date of the period before the previous one, read from
         /// _APPCONFIG.PrevToPrevStartDate with the same conversion and write-back rules.
         /// </summary>
         public static System.DateTime GlobalPreviousToPreviousStartDate()
        {
           
            String[] cellAdd = CommonData._APPCONFIG.PrevToPrevStartDate.Split('!');
            object objStartDate = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Value2;
           
            if (objStartDate != null)
            {
                string strStartDate = objStartDate.ToString();
                DateTime _startDate = DateTime.MinValue;
                DateTime.TryParse(strStartDate, out _startDate);
                if (objStartDate is double)
                    _startDate = DateTime.FromOADate((double)objStartDate);
                // Rejects both parse failures and serials that fall before 1900.
                if (_startDate.Year < 1900)
                    return System.DateTime.MinValue;
                if (strStartDate.Length < 10 && !(objStartDate is double))
                {
                    var formula = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Formula;
                    string[] strFormula = formula.ToString().Split('!');
                    Range rn = ((Worksheet)CommonData._WORKBOOK.Sheets[strFormula[0].Replace("=", "").Trim('\'')]).get_Range(strFormula[1], System.Type.Missing);
                    rn.Value2 = _startDate.ToString("dd/MM/yyyy");
                }

                return _startDate;
            }
            else
                return System.DateTime.MinValue;
        }

        /// <summary>
        /// End date of the period before the previous one, read from _APPCONFIG.PrevToPrevEndDate
        /// with the same conversion and write-back rules.
        /// </summary>
        public static System.DateTime GlobalPreviousToPreviousEndDate()
        {
            
            String[] cellAdd = CommonData._APPCONFIG.PrevToPrevEndDate.Split('!');
            object objEndDate = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Value2;
            
            if (objEndDate != null)
            {
                string strEndDate = objEndDate.ToString();
                DateTime _endDate = DateTime.MinValue;
                DateTime.TryParse(strEndDate, out _endDate);
                if (objEndDate is double)
                    _endDate = DateTime.FromOADate((double)objEndDate);
                if (_endDate.Year < 1900)
                    return System.DateTime.MinValue;
                // The source cell must be on a sheet whose name the formula gives, optionally in
                // single quotes.
                if (strEndDate.Length < 10 && !(objEndDate is double))
                {
                    var formula = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Formula;
                    string[] strFormula = formula.ToString().Split('!');
                    Range rn = ((Worksheet)CommonData._WORKBOOK.Sheets[strFormula[0].Replace("=", "").Trim('\'')]).get_Range(strFormula[1], System.Type.Missing);
                    rn.Value2 = _endDate.ToString("dd/MM/yyyy");
                }

                return _endDate;
            }
            else
                return System.DateTime.MinValue;
        }

        /// <summary>
        /// Returns the configured unit cell's value as text, or null when the cell is empty; a
        /// numeric cell comes back as its culture-formatted number text.
        /// </summary>
        public static string GlobalUnit()
        {
           
            // The address needs a '!' separating sheet and cell.
            String[] cellAdd = CommonData._APPCONFIG.GlobalUnit.Split('!');
            object objUnit = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Value2;
          
            if (objUnit != null)
            {
                string strUnit = objUnit.ToString();
                return strUnit;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the configured scale cell as text, or null when empty; there is no conversion or
        /// validation of the value.
        /// </summary>
        public static string GlobalScale()
        {
            String[] cellAdd = CommonData._APPCONFIG.GlobalScale.Split('!');
            object objScale = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Value2;
           
            if (objScale != null)
            {
                string strScale = objScale.ToString();
                return strScale;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the identifier cell named by _APPCONFIG.IdentifierCell as text, or null when the
        /// cell is empty.
        /// </summary>
        public static string GetIdentifier()
        {
           
            String[] cellAdd = CommonData._APPCONFIG.IdentifierCell.Split('!');
            object objIdentifier = ((Worksheet)CommonData._WORKBOOK.Sheets[cellAdd[0]]).get_Range(cellAdd[1], System.Type.Missing).Value2;
          
            if (objIdentifier != null)
            {
                string strIdentifier = objIdentifier.ToString();

                return strIdentifier;
            }
            else
                return null;
        }

        /// <summary>
        /// Builds the domain list for a data cell from two headers: the left domain column on this
        /// row and the top domain row in this column. For example, column "F", row 12, left column
        /// "B" and top row 5 read B12 and F5, and the texts are joined with DomainElement.S_DimCom
        /// before parsing.
        /// </summary>
        public static List<DomainElement> GetDimensionDomainForCell(string column, int row, ref Worksheet ws, ref LayoutDetails lytDet)
        {

            // The address is made by concatenation, so GetLeftDomainCol must yield column letters
            // and the row is appended as a number.
            object objLftDmn = ((Worksheet)ws).get_Range(lytDet.GetLeftDomainCol() + row, System.Type.Missing).Value2;
           
            object objTopDmn = ((Worksheet)ws).get_Range(column + lytDet.GetTopDomainRow(), System.Type.Missing).Value2;
           
            string DomainData = "";
            if (objLftDmn != null)
            {
                DomainData = objLftDmn.ToString();
            }
            // When only the top header has a value it is used alone, with no leading separator.
            if (objTopDmn != null)
            {
                if (DomainData == "")
                    DomainData = objTopDmn.ToString();
                else
                    DomainData = DomainData + DomainElement.S_DimCom + objTopDmn.ToString();
            }
            // With both headers empty nothing is parsed and null is returned.
            if (DomainData != "")
            {
                List<DomainElement> DomainList = DomainElement.GetDomainList(DomainData);
                // Empty elements are removed in place; i is decremented after RemoveAt so the
                // element that moves into slot i is still checked.
                for (int i = 0; i < DomainList.Count; i++)
                {
                    if (DomainList[i].IsDomainElementEmpty())
                    {
                        DomainList.RemoveAt(i);
                        i--;
                    }
                }
                // Callers get null rather than an empty list when every parsed element was empty.
                if (DomainList.Count == 0)
                    return null;
                else
                    return DomainList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Left-header-only variant: parses the left domain column on the given row, drops empty
        /// elements and returns null when the cell is empty or nothing remains; column is not used.
        /// </summary>
        public static List<DomainElement> GetLftDimenstionDomainForCell(string column, int row, ref Worksheet ws, ref LayoutDetails lytDet)
        {

            object objLftDmn = ((Worksheet)ws).get_Range(lytDet.GetLeftDomainCol() + row, System.Type.Missing).Value2;
          
            string DomainData = "";
            if (objLftDmn != null)
            {

                DomainData = objLftDmn.ToString();

                List<DomainElement> DomainList = DomainElement.GetDomainList(DomainData);
                // Stepping i back after each removal keeps adjacent empty elements from being
                // skipped.
                for (int i = 0; i < DomainList.Count; i++)
                {
                    if (DomainList[i].IsDomainElementEmpty())
                    {
                        DomainList.RemoveAt(i);
                        i--;
                    }
                }
                if (DomainList.Count == 0)
                    return null;
                else
                    return DomainList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Top-header-only variant: parses the top domain row in the given column with the same
        /// empty-element filtering; row is not used.
        /// </summary>
        public static List<DomainElement> GetTopDimenstionDomainForCell(string column, int row, ref Worksheet ws, ref LayoutDetails lytDet)
        {

            object objTopDmn = ((Worksheet)ws).get_Range(column + lytDet.GetTopDomainRow(), System.Type.Missing).Value2;
            
            string DomainData = "";

            if (objTopDmn != null)
            {

                DomainData = objTopDmn.ToString();

                List<DomainElement> DomainList = DomainElement.GetDomainList(DomainData);
                // Same in-place removal with an index step-back as in the other domain readers.
                for (int i = 0; i < DomainList.Count; i++)
                {
                    if (DomainList[i].IsDomainElementEmpty())
                    {
                        DomainList.RemoveAt(i);
                        i--;
                    }
                }
                if (DomainList.Count == 0)
                    return null;
                else
                {
                    return DomainList;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a PrimaryElement for a data cell from the primary header selected by the
        /// placeholder orientation, along with that row's or column's label and the indent level;
        /// returns null when the chosen header cell is empty.
        /// </summary>
        public static PrimaryElement GetPrimaryElementForCell(string column, int row, ref Worksheet ws, ref LayoutDetails lytDet, Placeholder prPlc)
        {

            object objLftPm = ((Worksheet)ws).get_Range(lytDet.GetLeftPrimaryCol() + row, System.Type.Missing).Value2;
           
            object objTopPm = ((Worksheet)ws).get_Range(column + lytDet.GetTopPrimaryRow(), System.Type.Missing).Value2;
           
            string _elmtValue = "";
            int _indentlevel = 0;

            // Without an explicit placeholder, the layout's precedence placeholder for "#PRIM#"
            // decides the orientation and label position.
            if (prPlc == null )
                prPlc = lytDet.GetPrecedencePlaceholder("#PRIM#");
            string labelValue = "";

            // Vertical placeholders run down a column, so the element comes from the left primary
            // column on this row and the top header is discarded.
            if (lytDet.IsPlaceholderVertical(prPlc))
            {
                objTopPm = null;               
                // The label is the cell in the placeholder's start column on this row.
                labelValue = ((object)((Worksheet)ws).get_Range(prPlc.StartCol + row, System.Type.Missing).Value2).ToNullString();
                // IndentLevel is the Excel indent of that same label cell, converted to an int.
                _indentlevel = Convert.ToInt32(((object)((Worksheet)ws).get_Range(prPlc.StartCol + row, System.Type.Missing).IndentLevel).ToNullString());

            }
            else
            {
                // Horizontal placeholders run across a row, so the element comes from the top
                // primary row in this column and the left header is discarded.
                objLftPm = null;
                // The label is the cell in this column on the placeholder's start row.
                labelValue = ((object)((Worksheet)ws).get_Range(column + prPlc.StartRow, System.Type.Missing).Value2).ToNullString();
                _indentlevel = Convert.ToInt32(((object)((Worksheet)ws).get_Range(prPlc.StartCol + row, System.Type.Missing).IndentLevel).ToNullString());

            }


            // Only one of the two header values is still non-null after the branch above, so at
            // most one of these assignments applies.
            if (objLftPm != null)
            {
                _elmtValue = objLftPm.ToString();
            }
            if (objTopPm != null)
            {
                _elmtValue = objTopPm.ToString();
            }

            if (_elmtValue != "")
            {
                // Row and Column record the data cell the element was built for, not the header
                // cell.
                PrimaryElement pm = new PrimaryElement();

                pm.SetElHrfLabRol(_elmtValue);
                pm.LabelValue = labelValue;
                pm.IndentLevel = _indentlevel;
                pm.Row = row;
                pm.Column = column ;
                return pm;
            }
            else
            {

                return null;
            }
        }
              

        /// <summary>
        /// Reads the layout-level start date from the first "#GLSTDT#" placeholder's range; returns
        /// DateTime.MinValue when the placeholder is absent, the cell is empty or the text does not
        /// parse.
        /// </summary>
        public static System.DateTime GetLayoutStartDate(ref Worksheet ws, ref LayoutDetails lytDet)
        {
                        
            object objLayoutStartDate = null;
            Placeholder p = lytDet.Placeholders.Find(delegate(Placeholder p1)
          {
              return (p1.PlaceholderId == "#GLSTDT#");
          });

            if (p == null)
                return System.DateTime.MinValue;

            // The range spans the placeholder's start and end cells; for a single cell Value2 is
            // that cell's value.
            objLayoutStartDate = ((Worksheet)ws).get_Range(p.StartCol + p.StartRow, p.EndCol + p.EndRow).Value2;
            if (objLayoutStartDate != null)
            {
                string strLayoutStartDate = objLayoutStartDate.ToString();

                DateTime _layoutstartdate = DateTime.MinValue;
                // Unlike the global readers there is no FromOADate step, so only values whose text
                // DateTime.TryParse accepts yield a date; failure leaves MinValue.
                DateTime.TryParse(strLayoutStartDate, out _layoutstartdate);
                return _layoutstartdate;
            }
            else
                return System.DateTime.MinValue;
        }

        /// <summary>
        /// Layout-level end date from the first "#GLENDT#" placeholder, with the same fallbacks to
        /// DateTime.MinValue as GetLayoutStartDate.
        /// </summary>
        public static System.DateTime GetLayoutEndDate(ref Worksheet ws, ref LayoutDetails lytDet)
        {
           
            object objLayoutEndDate = null;

            Placeholder p = lytDet.Placeholders.Find(delegate(Placeholder p1)
          {
              return (p1.PlaceholderId == "#GLENDT#");
          });

            if (p == null)
                return System.DateTime.MinValue;

            objLayoutEndDate = ((Worksheet)ws).get_Range(p.StartCol + p.StartRow, p.EndCol + p.EndRow).Value2;
            if (objLayoutEndDate != null)
            {
                string strLayoutEndDate = objLayoutEndDate.ToString();

                DateTime _layoutenddate = DateTime.MinValue;
                // Culture-dependent text parse; a failed parse returns MinValue.
                DateTime.TryParse(strLayoutEndDate, out _layoutenddate);
                return _layoutenddate;
            }
            else
                return System.DateTime.MinValue;
        }

        /// <summary>
        /// Layout-level scale from the first "#GLSCL#" placeholder. A missing placeholder gives ""
        /// but an empty cell gives null, so callers can tell the two cases apart.
        /// </summary>
        public static string GetLayoutScale(ref Worksheet ws, ref LayoutDetails lytDet)
        {
           
            object objLayoutScale = null;

            Placeholder p = lytDet.Placeholders.Find(delegate(Placeholder p1)
          {
              return (p1.PlaceholderId == "#GLSCL#");
          });

            if (p == null)
                return "";

            objLayoutScale = ((Worksheet)ws).get_Range(p.StartCol + p.StartRow, p.EndCol + p.EndRow).Value2;
            if (objLayoutScale != null)
            {
                string strLayoutStartDate = objLayoutScale.ToString();

                return strLayoutStartDate;
            }
            else
                return null;
        }

        /// <summary>
        /// Layout-level unit from the first "#GLUN#" placeholder; "" when the placeholder is
        /// absent, null when its cell is empty.
        /// </summary>
        public static string GetLayoutUnit(ref Worksheet ws, ref LayoutDetails lytDet)
        {
           
            object objLayoutUnit = null;

            Placeholder p = lytDet.Placeholders.Find(delegate(Placeholder p1)
          {
              return (p1.PlaceholderId == "#GLUN#");
          });

            if (p == null)
                return "";

            objLayoutUnit = ((Worksheet)ws).get_Range(p.StartCol + p.StartRow, p.EndCol + p.EndRow).Value2;
            if (objLayoutUnit != null)
            {
                string strLayoutUnit = objLayoutUnit.ToString();

                return strLayoutUnit;
            }
            else
                return null;
        }

        /// <summary>
        /// Reads a per-row or per-column start date from "#STDT#" placeholders. A single
        /// placeholder is used directly; with two, the one flagged Precedence is chosen.
        /// </summary>
        public static System.DateTime GetLocalStartDate(string column, int row, ref Worksheet ws, ref LayoutDetails lytDet)
        {
            
            List<Placeholder> pStLst = lytDet.Placeholders.FindAll(delegate(Placeholder p1)
            {
                return (p1.PlaceholderId == "#STDT#");
            });

            object objLocalStartDate = null;
            // No "#STDT#" placeholder means no local start date.
            if (pStLst.Count == 0)
            {
                return System.DateTime.MinValue;
            }

            // Always true after the check above.
            if (pStLst.Count > 0)
            {
                Placeholder pm = null;
                if (pStLst.Count == 1)
                    pm = pStLst[0];
                else if (pStLst.Count == 2)
                {
                    Placeholder p = pStLst.Find(delegate(Placeholder p1)
                    {
                        return (p1.Precedence);
                    });
                    pm = p;
                }
                // A vertical placeholder holds one date per row in its start column, e.g. StartCol
                // "D" and row 12 read D12; a horizontal one holds one per column on its start row.
                if (lytDet.IsPlaceholderVertical(pm))
                {
                    objLocalStartDate = ((Worksheet)ws).get_Range(pm.StartCol + row, System.Type.Missing).Value2;
                }
                else if (lytDet.IsPlaceholderHorizontal(pm))
                {
                    objLocalStartDate = ((Worksheet)ws).get_Range(column + pm.StartRow, System.Type.Missing).Value2;
                }
            }
           
            if (objLocalStartDate != null)
            {
                string strLocalStartDate = objLocalStartDate.ToString();

                DateTime _localstartdate = DateTime.MinValue;
                // Text parse only, with no serial-number conversion; failure yields MinValue.
                DateTime.TryParse(strLocalStartDate, out _localstartdate);

                return _localstartdate;
            }
            else
                return System.DateTime.MinValue;
        }

        /// <summary>
        /// Per-row or per-column end date from "#ENDT#" placeholders, with the same selection rule:
        /// one placeholder is used directly, and of two the Precedence one is taken.
        /// </summary>
        public static System.DateTime GetLocalEndDate(string column, int row, ref Worksheet ws, ref LayoutDetails lytDet)
        {
          
            List<Placeholder> pEdLst = lytDet.Placeholders.FindAll(delegate(Placeholder p1)
           {
               return (p1.PlaceholderId == "#ENDT#");
           });

            object objLocalEndDate = null;
            if (pEdLst.Count == 0)
            {
                return System.DateTime.MinValue;
            }

            if (pEdLst.Count > 0)
            {
                Placeholder pm = null;
                if (pEdLst.Count == 1)
                    pm = pEdLst[0];
                else if (pEdLst.Count == 2)
                {
                    Placeholder p = pEdLst.Find(delegate(Placeholder p1)
                          {
                              return (p1.Precedence);
                          });
                    pm = p;
                }

                // Orientation picks whether the row or the column argument locates the value cell.
                if (lytDet.IsPlaceholderVertical(pm))
                {
                    objLocalEndDate = ((Worksheet)ws).get_Range(pm.StartCol + row, System.Type.Missing).Value2;
                }
                else if (lytDet.IsPlaceholderHorizontal(pm))
                {
                    objLocalEndDate = ((Worksheet)ws).get_Range(column + pm.StartRow, System.Type.Missing).Value2;
                }
            }
            if (objLocalEndDate != null)
            {
                string strLocalendDate = objLocalEndDate.ToString();

                DateTime _localenddate = DateTime.MinValue;
                // An unparseable value returns DateTime.MinValue.
                DateTime.TryParse(strLocalendDate, out _localenddate);

                return _localenddate;
            }
            else
                return System.DateTime.MinValue;

        }

        /// <summary>
        /// Per-row or per-column scale text from "#SCL#" placeholders, chosen by the same
        /// one-or-Precedence rule; null when there is no placeholder or the cell is empty.
        /// </summary>
        public static string GetLocalScale(string column, int row, ref Worksheet ws, ref LayoutDetails lytDet)
        {
           
            List<Placeholder> pScLst = lytDet.Placeholders.FindAll(delegate(Placeholder p1)
           {
               return (p1.PlaceholderId == "#SCL#");
           });

            object objLocalScale = null;
            if (pScLst.Count == 0)
            {
                return null;
            }

            if (pScLst.Count > 0)
            {
                Placeholder pm = null;
                if (pScLst.Count == 1)
                    pm = pScLst[0];
                else if (pScLst.Count == 2)
                {
                    Placeholder p = pScLst.Find(delegate(Placeholder p1)
                    {
                        return (p1.Precedence);
                    });
                    pm = p;
                }
                // Vertical reads the placeholder column on this row; horizontal reads this column
                // on the placeholder's start row.
                if (lytDet.IsPlaceholderVertical(pm))
                {
                    objLocalScale = ((Worksheet)ws).get_Range(pm.StartCol + row, System.Type.Missing).Value2;
                }
                else if (lytDet.IsPlaceholderHorizontal(pm))
                {
                    objLocalScale = ((Worksheet)ws).get_Range(column + pm.StartRow, System.Type.Missing).Value2;
                }
            }
            if (objLocalScale != null)
            {
                string strLocalScale = objLocalScale.ToString();

                return strLocalScale;
            }
            else
                return null;
        }

        /// <summary>
        /// Per-row or per-column unit text from "#UN#" placeholders, chosen by the same
        /// one-or-Precedence rule; null when there is no placeholder or the cell is empty.
        /// </summary>
        public static string GetLocalUnit(string column, int row, ref Worksheet ws, ref LayoutDetails lytDet)
        {
          
            List<Placeholder> pScLst = lytDet.Placeholders.FindAll(delegate(Placeholder p1)
            {
                return (p1.PlaceholderId == "#UN#");
            });

            object objLocalUnit = null;
            if (pScLst.Count == 0)
            {
                return null;
            }

            if (pScLst.Count > 0)
            {
                Placeholder pm = null;
                if (pScLst.Count == 1)
                    pm = pScLst[0];
                else if (pScLst.Count == 2)
                {
                    Placeholder p = pScLst.Find(delegate(Placeholder p1)
                    {
                        return (p1.Precedence);
                    });
                    pm = p;
                }
                // Same orientation-based lookup as the other local readers.
                if (lytDet.IsPlaceholderVertical(pm))
                {
                    objLocalUnit = ((Worksheet)ws).get_Range(pm.StartCol + row, System.Type.Missing).Value2;
                }
                else if (lytDet.IsPlaceholderHorizontal(pm))
                {
                    objLocalUnit = ((Worksheet)ws).get_Range(column + pm.StartRow, System.Type.Missing).Value2;
                }
            }
           
            // The raw value is returned as text with no conversion.
            if (objLocalUnit != null)
            {
                string strLocalUnit = objLocalUnit.ToString();

                return strLocalUnit;
            }
            else
                return null;
        }
    }
}
