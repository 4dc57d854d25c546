/*
 * Walks the table region of a layout worksheet cell by cell and turns each visible cell into a
 * LayoutCellProperties record. Before the walk, it reads the sheet's headers: primary items along
 * one row or column, explicit domain headers along the domain column and domain row, which
 * dimensions are typed and whether their members are dates, and per-column start and end dates
 * when those placeholders exist. For each cell, it combines these with the typed member values, a
 * unit and scale derived from the element's datatype, and the global period defaults. It records
 * validation errors in the caller's list and drops invalid cells. The whole pass is retried up to
 * five times if any exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using static braroMex.IXVIVEL.Classes.Constant;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.Utility;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    // This class contains the methods for Getting the all the Data Cells on the Layout Sheet
    public class LayoutData
    {
        /// <summary>
        /// Maps an XBRL datatype to a unit name by exact string comparison. Monetary items take the
        /// global unit, and shares items become SHARES. Per-share items append to the global unit,
        /// so EUR gives EUR per Share. Every other datatype, null included, falls through to PURE.
        /// </summary>
        internal static string GetUnitForCell(string datatype, string globalUnit)
        {
            if (datatype == "http://www.xbrl.org/2003/instance:monetaryItemType")
            {
                return globalUnit;
            }
            else if (datatype == "http://www.xbrl.org/2003/instance:sharesItemType")
            {
                return "SHARES";
            }
            else if (datatype == "http://www.xbrl.org/dtr/type/numeric:perShareItemType")
            {
                return globalUnit + " per Share";
            }
            else
            {
                return "PURE";
            }
        }
        /// <summary>
        /// Only monetary items keep the global scale; every other datatype gets the scale Actual.
        /// </summary>
        internal static string GetScaleForCell(string datatype, string globalScale)
        {
            if (datatype != "http://www.xbrl.org/2003/instance:monetaryItemType")
            {
                return "Actual";
            }
            else
                return globalScale;
        }

        /// <summary>
        ///  This method returns list of all data cells present on the Layout sheet.
        ///  The Layout is Understood with the coordinates of the Layout Table 
        ///  - Starting row and column index of the Horizontal and Vertical Primary Items
        ///  - Starting row and column index of the Horizontal and Vertical Domain Items
        /// </summary>
        /// <param name="ws">WorkSheet</param>
        /// <param name="lyt">Layout Table on the Sheet</param>
        /// <param name="GlobalStartDate">Global Start Date of this data Facts</param>
        /// <param name="GlobalEndDate">Global End Date of the Data</param>
        /// <param name="GlobalUnit">Gloabal Value of the Unit</param>
        /// <param name="GlobalScale">Global Value of the scale</param>
        /// <param name="TypedAxisDefaultLinItmHrefs">line item href of any dimension, if this is present for the current fact then use is as primary item</param>
        /// <param name="errsToDisp">List of DataCells which does not follow the basic validation rules</param>
        /// <param name="TypedMemberDateFormat">Date Format of the typed Dimension </param>
        /// <returns>List of all the Datacells contatining their Details</returns>
        public static List<LayoutCellProperties> GetLayoutData(Worksheet ws, LayoutDetails lyt,
            DateTime GlobalStartDate, DateTime GlobalEndDate, string GlobalUnit, string GlobalScale,
            List<string> TypedAxisDefaultLinItmHrefs, ref List<ErrorsToDisplay> errsToDisp, string TypedMemberDateFormat)
        {
            // Up to five full attempts are made. An exception in any attempt discards that
            // attempt's partial results, and the next attempt starts over from the first cell.
            int retry = 0;
            Exception exp = null;
            while (retry < 5)
            {
                try
                {
                    TaxonomyManaging tm = new TaxonomyManaging();
                    // The caller's error list is replaced at the start of every attempt, so errors
                    // from a failed attempt do not carry over.
                    errsToDisp = new List<ErrorsToDisplay>();
                    List<LayoutCellProperties> retLayout = new List<LayoutCellProperties>();

                    // Defined the Layout Variables
                    String primCol = lyt.GetLeftPrimaryCol();
                    String domCol = lyt.GetLeftDomainCol();
                    
                    int primRow = lyt.GetTopPrimaryRow();
                    int domRow = lyt.GetTopDomainRow();

                    // Checks if the Primary is Horizontal or Vertical
                    Placeholder primHoldr = lyt.GetPrecedencePlaceholder("#PRIM#");
                    // This orientation decides how a cell's primary item is chosen: by column
                    // position when horizontal, by row position when vertical.
                    bool primIsHorizontal = lyt.IsPlaceholderHorizontal(primHoldr);
                    List<Placeholder> domainPlaceHolders = new List<Placeholder>();

                    List<string> dimtionHrefs = new List<string>();
                    // Receives the dimension href of every domain placeholder, typed or not. The
                    // lists above it grow only for typed dimensions and stay index-aligned with
                    // each other.
                    List<string> canenbeuseAsPrimatyHref = new List<string>();
                    List<bool> domnIsForDate = new List<bool>();

                    // identify number of Dimensions present on the Sheet
                    foreach (Placeholder p in lyt.GetPlaceholderInRegion("#DOM#", null))
                    {
                        String hycasplac = lyt.GetHycDimensionForDomainPlaceholder(p, ref ws);

                        /// Get all the Details of Domains on the sheet which are typed in nature
                        String[] hycstr = Regex.Split(hycasplac, DomainElement.S_HycDimDom);
                        // The string is split with DomainElement.S_HycDimDom used as a regex
                        // pattern, and the second piece is the dimension href. A value without
                        // that separator throws here, which counts as a failed attempt.
                        XsdElement elhm = tm.GetElementDetailByHref(hycstr[1]);

                        // For the Typed Domains identify Which and where are they located on the sheet
                        if (elhm.TypedDomainRef != null)
                        {
                            string typedomns = string.Empty;
                            string typedomlink = string.Empty;
                            string namspace = tm.GetNamespaceNameForHref(elhm.TypedDomainRef, ref typedomns, ref typedomlink);

                            string basetype = string.Empty;
                            SimpleRestriction rest = XbrlType.GetSimpleRestrictionForType(typedomlink, typedomns, ref basetype);

                            domnIsForDate.Add(basetype == "http://www.w3.org/2001/XMLSchema:date");
                            dimtionHrefs.Add(hycstr[1]);
                            domainPlaceHolders.Add(p);
                        }
                        canenbeuseAsPrimatyHref.Add(hycstr[1]);
                    }

                    Placeholder stPlaceholder = lyt.GetPrecedencePlaceholder("#STDT#");
                    Placeholder endPlaceholder = lyt.GetPrecedencePlaceholder("#ENDT#");
                    Dictionary<string, string> colsStDt = new Dictionary<string, string>();
                    Dictionary<string, string> colsEndDt = new Dictionary<string, string>();
                    // Start and end dates are read once per table column from each placeholder's
                    // start row and keyed by column letter, so the cell loop can look them up by
                    // its own column letter.
                    if ((stPlaceholder != null) || (endPlaceholder != null))
                    {
                        int strtcolno = lyt.TablePlaceholder.StartCol.Asc();

                        for (int colno = strtcolno; colno <= lyt.TablePlaceholder.EndCol.Asc(); colno++)
                        {
                            string transcol = colno.Chr();
                            if (stPlaceholder != null)
                                colsStDt.Add(transcol, ((object)ws.get_Range(colno.Chr() + stPlaceholder.StartRow).Value2).ToNullString());
                            if (endPlaceholder != null)
                                colsEndDt.Add(transcol, ((object)ws.get_Range(colno.Chr() + endPlaceholder.StartRow).Value2).ToNullString());
                        }
                    }

                    //Identify Row/Col Index based on the Horizontal or Vertical Primary - Stored the value in 1-D Array
                    // Primary Coordinates
                    List<string> primVals = new List<string>();
                    Range primRng = null;
                    // Horizontal primaries are read across the table's columns on the primary row.
                    // Vertical ones are read down the table's rows in the primary column.
                    if (primIsHorizontal)
                    {
                        primRng = ws.get_Range(lyt.TablePlaceholder.StartCol + primRow, lyt.TablePlaceholder.EndCol + primRow);
                    }
                    else
                    {
                        primRng = ws.get_Range(primCol + lyt.TablePlaceholder.StartRow, primCol + lyt.TablePlaceholder.EndRow);
                    }
                    primVals = CommonData.GetListValues(primRng, primIsHorizontal);

                    // 1-D Array of the Row Header's Coordinates
                    Range domRow1State = ws.get_Range(domCol + lyt.TablePlaceholder.StartRow, domCol + lyt.TablePlaceholder.EndRow);
                    // Explicit domain headers come from two directions: the domain column gives
                    // one value per table row, and the domain row gives one value per table
                    // column.
                    Range domRow2State = ws.get_Range(lyt.TablePlaceholder.StartCol + domRow, lyt.TablePlaceholder.EndCol + domRow);

                    // 1-D Array of the Column Header's Coordinates
                    List<string> coordRow = CommonData.GetListValues(domRow1State, false);
                    List<string> coordCol = CommonData.GetListValues(domRow2State, true);

                    List<PrimaryElement> primaryItems = new List<PrimaryElement>();
                    // Each header value is parsed into a primary element in header order, so a
                    // list position matches a row or column offset within the table.
                    foreach (string str in primVals)
                    {
                        PrimaryElement primHy = new PrimaryElement();
                        primHy.SetElHrfLabRol(str);
                        primaryItems.Add(primHy);
                    }

                    int coordkeytemp = 0;
                    coordkeytemp = 0;
                    PrimaryElement primElem = null;
                    Range cell = null;
                    for (int i = lyt.TablePlaceholder.StartRow; i <= lyt.TablePlaceholder.EndRow; i++)
                    {
                        if (!primIsHorizontal)
                        {
                            // For vertical primaries, the next item is taken before the hidden-row
                            // check. Skipping a hidden row therefore still consumes its item and
                            // keeps later rows aligned.
                            primElem = primaryItems[coordkeytemp++];
                        }
                        else
                        {
                            // For horizontal primaries, the counter restarts at each row, so every
                            // row walks the same items column by column.
                            coordkeytemp = 0;
                        }

                        if (Convert.ToBoolean(ws.get_Range(lyt.TablePlaceholder.StartCol + i).EntireRow.Hidden))
                        {
                            continue;
                        }
                        for (int j = lyt.TablePlaceholder.StartCol.Asc(); j <= lyt.TablePlaceholder.EndCol.Asc(); j++)
                        {
                            if (primIsHorizontal)
                            {
                                // Taken before the hidden-column check, for the same alignment
                                // reason as in the row case.
                                primElem = primaryItems[coordkeytemp++];
                            }

                            String colLetter = j.Chr();

                            cell = ws.get_Range(colLetter + i);

                            if (Convert.ToBoolean(cell.EntireColumn.Hidden))
                            {
                                continue;
                            }
                            

                            object valcal = cell.Value2;
                            // Empty cells are not skipped here; they still become records unless
                            // typed-member validation drops them.
                            string valcal1 = valcal.ToNullString();

                            // Headers are looked up by the cell's offset from the table's first
                            // row and first column.
                            string horDomain = coordRow[i - lyt.TablePlaceholder.StartRow];
                            string verDomain = coordCol[j - lyt.TablePlaceholder.StartCol.Asc()];

                            // Row and column headers are joined with DomainElement.S_DimCom. When
                            // only one side has a header, that header is used alone; when neither
                            // does, the string stays empty.
                            string domains = "";
                            if (horDomain != null)
                                domains = horDomain;
                            if (verDomain != null)
                            {
                                if (domains == "")
                                    domains = verDomain;
                                else
                                    domains = domains + DomainElement.S_DimCom + verDomain;
                            }
                            bool isDataValid = true;
                            List<DomainElement> tyDomEles = new List<DomainElement>();
                            // Each typed dimension needs a member for this cell. A horizontal
                            // placeholder supplies it from the placeholder's row in this column,
                            // and a vertical one from the placeholder's column in this row.
                            for (int ty = 0; ty < domainPlaceHolders.Count; ty++)
                            {
                                DomainElement tyDomin = new DomainElement();
                                tyDomin.DimHref = dimtionHrefs[ty];
                                string tyDomRestrictn = string.Empty;
                                if (lyt.IsPlaceholderHorizontal(domainPlaceHolders[ty]))
                                {
                                    tyDomRestrictn = ((object)ws.get_Range(colLetter + domainPlaceHolders[ty].StartRow).Value2).ToNullString();
                                }
                                else
                                {
                                    tyDomRestrictn = ((object)ws.get_Range(domainPlaceHolders[ty].StartCol + i).Value2).ToNullString();
                                }

                                if (tyDomRestrictn != null)
                                {
                                    bool mightbedataSt = false;
                                    // If the cell's primary item is one of the typed-axis default
                                    // line items, a member reading Total in any letter case leaves
                                    // that dimension out of the cell's typed members instead of
                                    // being validated.
                                    if (TypedAxisDefaultLinItmHrefs != null && TypedAxisDefaultLinItmHrefs.Count > 0)
                                    {
                                        if (TypedAxisDefaultLinItmHrefs.Contains(primElem.ElHref))
                                        {
                                            mightbedataSt = true;
                                        }
                                    }

                                    if ((mightbedataSt) && (tyDomRestrictn.ToLower() == "Total".ToLower()))
                                    {
                                        continue;
                                    }

                                    // Date-typed members are parsed and rewritten in
                                    // TypedMemberDateFormat. If parsing fails on a cell that holds
                                    // a value, an error is logged and the cell is dropped; for an
                                    // empty cell, the unparsed text is kept as the member.
                                    if (domnIsForDate[ty])
                                    {
                                        try
                                        {
                                            DateTime dt = Convert.ToDateTime(tyDomRestrictn);
                                            tyDomRestrictn = dt.ToString(TypedMemberDateFormat);
                                        }
                                        catch
                                        {
                                            if (valcal != null)
                                            {
                                                ErrorsToDisplay err = new ErrorsToDisplay();
                                                err.errorId = "XBRL Error";
                                                err.errorType = "Error";
                                                err.errorMesg = "Typed Domain for dimension: " +
                                                                    tm.GetLabelValue(dimtionHrefs[ty], "http://www.xbrl.org/2003/role/label") +
                                                                    " must be of type date for element";
                                                List<ErrorElementLinks> elmntlinks = new List<ErrorElementLinks>();
                                                ErrorElementLinks elmnt = new ErrorElementLinks();
                                                elmnt.linkelementExcelAddr = ws.Name + ":" + colLetter + i;
                                                elmnt.linkelementId = primElem.ElHref.ElementId();
                                                elmnt.linkelementLabel = tm.GetLabelValue(primElem.ElHref, primElem.LabelRole);
                                                elmnt.linkelementVal = tyDomRestrictn;
                                                elmntlinks.Add(elmnt);
                                                err.lstEleLink = elmntlinks;
                                                errsToDisp.Add(err);
                                                isDataValid = false;
                                                // Stops checking the remaining typed dimensions; the
                                                // cell is then skipped by the isDataValid check
                                                // below.
                                                break;
                                            }
                                        }
                                    }
                                    tyDomin.DomHref = tyDomRestrictn;
                                    tyDomEles.Add(tyDomin);
                                }
                                else
                                {
                                    // A missing typed member matters only when the cell holds a
                                    // value. A constant value logs an error, while a formula (text
                                    // starting with =) is skipped without one; in both cases the
                                    // cell is dropped. An empty cell with an empty member
                                    // continues with that dimension omitted.
                                    if (valcal != null)
                                    {
                                        if (!ws.get_Range(colLetter + i).Formula.ToString().StartsWith("="))
                                        {
                                            ErrorsToDisplay err = new ErrorsToDisplay();
                                            err.errorId = "XBRL Error";
                                            err.errorType = "Error";
                                            err.errorMesg = "Typed Domain for dimension: " +
                                                                tm.GetLabelValue(dimtionHrefs[ty], "http://www.xbrl.org/2003/role/label") +
                                                                " can not be empty for element";
                                            List<ErrorElementLinks> elmntlinks = new List<ErrorElementLinks>();
                                            ErrorElementLinks elmnt = new ErrorElementLinks();
                                            elmnt.linkelementExcelAddr = ws.Name + ":" + colLetter + i;
                                            elmnt.linkelementId = primElem.ElHref.ElementId();
                                            elmnt.linkelementLabel = tm.GetLabelValue(primElem.ElHref, primElem.LabelRole);
                                            elmnt.linkelementVal = valcal.ToNullString();
                                            elmntlinks.Add(elmnt);
                                            err.lstEleLink = elmntlinks;
                                            errsToDisp.Add(err);
                                        }
                                        isDataValid = false;
                                        break;
                                    }
                                }
                            }

                            if (!isDataValid)
                            {
                                continue;
                            }

                            // With a start placeholder, the column's date is parsed, and a blank
                            // or unparseable value leaves DateTime.MinValue, meaning no date.
                            // Without the placeholder, the global start date applies. The end date
                            // below follows the same rule.
                            DateTime st = DateTime.MinValue;
                            if (stPlaceholder != null)
                            {
                                dynamic val = colsStDt[colLetter];
                                if (val != null)
                                {
                                    String sta = val.ToString();
                                    DateTime.TryParse(sta, out st);
                                }
                            }
                            else
                            {
                                st = GlobalStartDate;
                            }

                            DateTime en = DateTime.MinValue;
                            if (endPlaceholder != null)
                            {
                                dynamic val = colsEndDt[colLetter];
                                if (val != null)
                                {
                                    String sta = val.ToString();
                                    DateTime.TryParse(sta, out en);
                                }
                            }
                            else
                            {
                                en = GlobalEndDate;
                            }

                            // A primary item whose label role contains the period-start word is
                            // reported as an instant just before the period. A start on the first
                            // of a month becomes an end on the last day of the previous month, and
                            // the start is cleared. A missing start leaves both dates at MinValue.
                            if (primElem.LabelRole.ToLower().Contains(CalculationSheetHelper.PeriodStartWord))
                            {
                                en = st == DateTime.MinValue ? st : st.AddDays(-1);
                                st = DateTime.MinValue;
                            }

                            String useunit = ""; ;
                            String usescale = "";

                            String memdatatype = "";
                            // The element's datatype is reduced to a known base type. String types
                            // get unit and scale NA; all others go through GetUnitForCell and
                            // GetScaleForCell.
                            XsdElement xselcelem = tm.GetElementDetailByHref(primElem.ElHref);

                            memdatatype = xselcelem.Type;
                            memdatatype = XbrlType.GetKnownBaseType(memdatatype);

                            if (XbrlType.IsStringType(memdatatype))
                            {
                                useunit = "NA";
                            }
                            else
                            {
                                useunit = GetUnitForCell(memdatatype, GlobalUnit);
                            }

                            if (XbrlType.IsStringType(memdatatype))
                            {
                                usescale = "NA";
                            }
                            else
                            {
                                usescale = GetScaleForCell(memdatatype, GlobalScale);
                            }

                            LayoutCellProperties mydate = new LayoutCellProperties();
                            // A numeric value that Excel returns as a double and whose text
                            // contains E (scientific notation, such as 1.5E+20) is rewritten as a
                            // long plain-number string.
                            if (!string.IsNullOrEmpty(valcal1) && XbrlType.IsNumericType(memdatatype))
                            {
                                if (valcal is double && valcal1.ToUpper().Contains("E"))
                                {
                                    valcal1 = FormatDecimalToString.ToLongString(valcal1);
                                }
                            }
                            
                            mydate.CellValue = valcal1;
                            mydate.ColName = colLetter;
                            // The same list of all domain-placeholder dimension hrefs is assigned
                            // to every cell, not a copy per cell.
                            mydate.DimensionHrefs = canenbeuseAsPrimatyHref;

                            if (domains != null)
                            {
                                // Parsed domain elements that report themselves empty are removed.
                                // The index steps back after each removal so the element shifted
                                // into that slot is also checked.
                                List<DomainElement> allDomEls = DomainElement.GetDomainList(domains);
                                for (int tempi = 0; tempi < allDomEls.Count; tempi++)
                                {
                                    if (allDomEls[tempi].IsDomainElementEmpty())
                                    {
                                        allDomEls.RemoveAt(tempi);
                                        tempi--;
                                    }
                                }
                                mydate.DomainElements = allDomEls;
                            }
                            mydate.EndDate = en;
                            mydate.StartDate = st;
                            mydate.PrimaryElement = primElem;
                            mydate.RowNo = i;
                            mydate.SheetName = ws.Name;
                            mydate.TypedDomainElements = tyDomEles;
                            mydate.Unit = useunit;
                            mydate.Scale = usescale;
                            mydate.RowNo = i;
                            mydate.ColName = colLetter;
                            mydate.SheetName = ws.Name;
                            retLayout.Add(mydate);
                        }
                    }
                    // Called after a successful walk as well as after each failed attempt.
                    CommonData.GcCollect();
                    return retLayout;
                }
                catch (Exception exces)
                {
                    exp = exces;
                    retry++;
                    CommonData.GcCollect();
                }
            }
            // After five failed attempts, only the last exception is logged and rethrown; earlier
            // ones are discarded.
            if (exp!=null)
            {
                ApplicationLog.WriteLog(exp);
                throw exp;
            }
            throw new Exception ("LytCellProp >> GetLayoutData");
        }
    }
}
