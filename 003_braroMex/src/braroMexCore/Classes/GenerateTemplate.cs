/*
 * Reshapes the column layout of the report sheets in CommonData._WORKBOOK by editing the
 * placeholder tokens and domain-member lists that LayoutEditorBL reads back as layouts. The batch
 * entry points unlock all sheets and walk every sheet with a SheetID. For each layout they add or
 * remove previous-period "Restated" columns or Consolidated/Standalone nature-of-report columns,
 * delete duplicate custom-date columns, or place logo and home pictures. Each structural edit
 * shifts cells, so the code then re-reads the sheet's layouts and finds the current layout again
 * by its table's start cell before touching the sheet. Each column's domain membership is a list
 * joined by S_DimCom in the layout's top domain row, and it is edited in place by list position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Data;
using System.Xml.Xsl;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Configuration;
using TaxonomyLoader;
using Excel = Microsoft.Office.Interop.Excel;
using braroMex.braroMexCore.Classes;
namespace braroMex.braroMexCore.Classes
{
    class GenerateTemplate
    {
        

        public static List<string> selsheet = null;

        /// <summary>
        /// Builds the sheets named in toAddSheets: SheetTables supplies their definitions and
        /// GenerateSheet.Create renders them into the workbook.
        /// </summary>
        public static void GenerateSelectedTemplate(List<string> toAddSheets)
        {
            List<SheetTablesSheet> _objSheetView = SheetTables.GetSheetXmlForSheets(toAddSheets);
            GenerateSheet _objsheet = new GenerateSheet();
            _objsheet.Create(_objSheetView);
        }

        /// <summary>
        /// When CommonData._IsRestated is set, adds restated marking to every layout of each
        /// default sheet. This covers the previous period, plus the period before it on sheets
        /// where IsDefaultSheet reports two columns. When the flag is not set, it strips that
        /// marking from every sheet with a SheetID. Missing date columns are created first through
        /// AddRestatedDate.
        /// </summary>
        public static void GenerateRestatedColumns()
        {
            Startup _objStartup = new Startup();
            Startup.UnlockAllSheets("");

            foreach (Excel.Worksheet columnSheet in CommonData._WORKBOOK.Sheets)
            {
                SheetDetails objShtBase = new SheetDetails(columnSheet.Name);
                // Sheets whose SheetDetails yields no SheetID are left untouched.
                if (objShtBase.SheetID == null || objShtBase.SheetID == "")
                    continue;

                       
                bool blnTwoColumnsPresent = false;

                // In restated mode only default sheets are processed. The call also sets
                // blnTwoColumnsPresent, which later decides whether the previous-to-previous
                // period is restated as well; outside restated mode the flag stays false here.
                if (CommonData._IsRestated && !SheetEditorBL.IsDefaultSheet(columnSheet.Name, ref blnTwoColumnsPresent))
                        continue;
                    
               

                Excel.Worksheet objCurrws = CommonData._WORKBOOK.Sheets[columnSheet.Name] as Excel.Worksheet;
                LayoutEditorBL _objLayout = new LayoutEditorBL();
                List<LayoutDetails> lstLayout = _objLayout.GetLayoutDetailsFromSheet(objCurrws.Name, true);


                // lstLayout.Count is read on every pass, so after the list is rebuilt the loop
                // runs over the new count while the index keeps its place.
                for (int lytcount = 0; lytcount < lstLayout.Count; lytcount++)
                {
                    LayoutDetails lyt = lstLayout[lytcount];

                    // Period boundaries become dd/MM/yyyy strings, the text form in which date
                    // cells are compared in this class (see GetDatePlaceholdercount).
                    string prevendDt = GetPlaceholderValue.GlobalPreviousEndDate().ToString("dd/MM/yyyy");
                    string prevstrDt = GetPlaceholderValue.GlobalPreviousStartDate().ToString("dd/MM/yyyy");

                    string prtoprevendDt = GetPlaceholderValue.GlobalPreviousToPreviousEndDate().ToString("dd/MM/yyyy");
                    string prtoprevstrDt = GetPlaceholderValue.GlobalPreviousToPreviousStartDate().ToString("dd/MM/yyyy");

                    if (CommonData._IsRestated)
                    {
                        string tempDt = "";
                        string tempDt2 = "";

                        // If no previous-period date column exists yet, AddRestatedDate creates
                        // one from the "Previous StartDate"/"Previous EndDate" formulas and, with
                        // its flag true, marks it restated. Otherwise the existing column only
                        // needs the restated domain.
                        if (!CustomDate.GetDatePlaceholderDetails(ref objCurrws, lyt, prevstrDt, prevendDt, ref tempDt, ref tempDt2))
                        {
                            string prevtostdt = GetPlaceholderValue.GlobalDateFormula("Previous StartDate");
                            string prevtoenddt = GetPlaceholderValue.GlobalDateFormula("Previous EndDate");
                            AddRestatedDate(lyt, ref objCurrws, prevstrDt, prevendDt, prevtostdt, prevtoenddt, true, ref lstLayout);

                        }
                        else
                        {
                            AddRestatedDomain(lyt, ref objCurrws, prevstrDt, prevendDt);
                        }
                        // Both branches can insert rows or columns, so layouts are re-read and lyt
                        // is found again by its table's start cell before its coordinates are
                        // used.
                        lstLayout = _objLayout.GetLayoutDetailsFromSheet(columnSheet.Name, true);
                        lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lstLayout);
                        

                        // Second pass for the period before the previous one, following the same
                        // pattern with the "PrevToPrev" formulas.
                        if (blnTwoColumnsPresent)
                        {
                            if (!CustomDate.GetDatePlaceholderDetails(ref objCurrws, lyt, prtoprevstrDt, prtoprevendDt, ref tempDt, ref tempDt2))
                            {
                                string prevtostdt = GetPlaceholderValue.GlobalDateFormula("PrevToPrev StartDate");
                                string prevtoenddt = GetPlaceholderValue.GlobalDateFormula("PrevToPrev EndDate");
                                AddRestatedDate(lyt, ref objCurrws, prtoprevstrDt, prtoprevendDt, prevtostdt, prevtoenddt, true, ref lstLayout);

                            }
                            else
                            {
                                AddRestatedDomain(lyt, ref objCurrws, prtoprevstrDt, prtoprevendDt);
                            }
                            lstLayout = _objLayout.GetLayoutDetailsFromSheet(columnSheet.Name, true);
                        }


                    }
                    else
                    {
                        string tempDom = "";
                        // Only layouts that already carry the restated member in their top domain
                        // row are cleaned.
                        if (IsRestatedPlaceholderPresentInLayout(lyt, ref objCurrws, ref tempDom))
                        {
                            // On default sheets the removals pass true, so the matching
                            // custom-date columns are deleted too. Elsewhere only the restated
                            // entries are cleared and the columns stay.
                            if (SheetEditorBL.IsDefaultSheet(columnSheet.Name, ref blnTwoColumnsPresent))
                            {
                                RemoveRestatedDomain(lyt, ref objCurrws, prevstrDt, prevendDt, true);
                                lstLayout = _objLayout.GetLayoutDetailsFromSheet(columnSheet.Name, true);
                                lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lstLayout);


                                RemoveRestatedDomain(lyt, ref objCurrws, prtoprevstrDt, prtoprevendDt, true);
                                lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lstLayout);
                                lstLayout = _objLayout.GetLayoutDetailsFromSheet(columnSheet.Name, true);

                            }
                            else
                            {
                                RemoveRestatedDomain(lyt, ref objCurrws, prevstrDt, prevendDt, false);
                                lstLayout = _objLayout.GetLayoutDetailsFromSheet(columnSheet.Name, true);
                                lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lstLayout);


                                RemoveRestatedDomain(lyt, ref objCurrws, prtoprevstrDt, prtoprevendDt, false);
                                lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lstLayout);
                                lstLayout = _objLayout.GetLayoutDetailsFromSheet(columnSheet.Name, true);

                            }
                            // Empty dates make RemoveRestatedDomain ignore periods and clear every
                            // column still carrying the restated member, without deleting columns.
                            RemoveRestatedDomain(lyt, ref objCurrws, "", "", false);
                            lstLayout = _objLayout.GetLayoutDetailsFromSheet(columnSheet.Name, true);
                        }
                    }
                }

            }
            // Sheets are relocked only after every sheet has completed; an exception before this
            // point leaves them unlocked.
            Startup.LockAllSheets("");
        }


        /// <summary>
        /// Adds a date column block for the StDate..EndDate period when lyt has none, set up by
        /// CustomDate.SetNewTablePlaceholder with ValStDate and ValEndDate, and marks it restated
        /// when AddRestDomain is true. lyt is passed by value, so callers must find their layout
        /// again afterwards; lytList is refreshed through ref.
        /// </summary>
        public static void AddRestatedDate(LayoutDetails lyt, ref Excel.Worksheet currws, string StDate, string EndDate, string ValStDate, string ValEndDate, bool AddRestDomain, ref List<LayoutDetails> lytList)
        {
            string strStCol = "";
            string strEndCol = "";

            string currStDt = GetPlaceholderValue.GlobalCurrentStartDate().ToString("dd/MM/yyyy");
            string currEndDt = GetPlaceholderValue.GlobalCurrentEndDate().ToString("dd/MM/yyyy");

            LayoutEditorBL _objLayout = new LayoutEditorBL();

            // Nothing happens when a column for this period already exists.
            if (!CustomDate.GetDatePlaceholderDetails(ref currws, lyt, StDate, EndDate, ref strStCol, ref strEndCol))
            {
                string tempCmnCol = "";
                string tempStdCol = "";
                int currDtRow = 0;

                // When the table is split into standalone and consolidated halves, each half gets
                // its own new date block, sized by the number of current-period columns in the
                // standalone half.
                if (IsConsolidatedPlaceholderPresent(lyt, ref currws, ref tempCmnCol) && IsStandaloneDomainPresent(lyt, ref currws, ref tempStdCol))
                {

                    CustomDate.GetDatePlaceholderRow(ref currws, lyt, ref currDtRow);
                    CustomDate.AddandSetCurrentDatePlaceholder(ref currws, ref lyt, ref lytList, lyt.StartRow, true);


                    strStCol = lyt.TablePlaceholder.StartCol;
                    // Example: standalone columns C and D hold the current dates, so the count is
                    // 2. The block spans C to C + 2 - 1 = D, because column letters are shifted as
                    // character codes through Asc/Chr.
                    int dtplcecnt = GetDatePlaceholdercount(ref currws, lyt, currStDt, currEndDt);
                    CustomDate.GetDatePlaceholderRow(ref currws, lyt, ref currDtRow);
                    CustomDate.SetNewTablePlaceholder(strStCol, (strStCol.Asc() + dtplcecnt - 1).Chr(), lyt, ref currws, ValStDate, ValEndDate, false, currDtRow, tempCmnCol);
                    // The first block shifted the sheet, so layouts are re-read and the
                    // consolidated half is located afresh. The second block spans the same count
                    // from the consolidated start column.
                    lytList = _objLayout.GetLayoutDetailsFromSheet(currws.Name, true);
                    lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lytList);
                    tempCmnCol = "";
                    CustomDate.GetDatePlaceholderRow(ref currws, lyt, ref currDtRow);
                    IsConsolidatedPlaceholderPresent(lyt, ref currws, ref tempCmnCol);
                    CustomDate.SetNewTablePlaceholder(tempCmnCol, (tempCmnCol.Asc() + dtplcecnt - 1).Chr(), lyt, ref currws, ValStDate, ValEndDate, false, currDtRow, lyt.EndCol);

                }
                else
                {
                    // Without a split, the span of the current-period columns is looked up after
                    // AddandSetCurrentDatePlaceholder and reused as the span for the new period.
                    CustomDate.GetDatePlaceholderRow(ref currws, lyt, ref currDtRow);
                    CustomDate.AddandSetCurrentDatePlaceholder(ref currws, ref lyt, ref lytList, currDtRow, false);
                    CustomDate.GetDatePlaceholderDetails(ref currws, lyt, currStDt, currEndDt, ref strStCol, ref strEndCol);
                    CustomDate.GetDatePlaceholderRow(ref currws, lyt, ref currDtRow);
                    CustomDate.SetNewTablePlaceholder(strStCol, strEndCol, lyt, ref currws, ValStDate, ValEndDate, false, currDtRow, lyt.EndCol);
                }
                lytList = _objLayout.GetLayoutDetailsFromSheet(currws.Name, true);
                lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lytList);

                if (AddRestDomain)
                    AddRestatedDomain(lyt, ref currws, StDate, EndDate);
            }
        }

        /// <summary>
        /// Marks each date column of the StDate..EndDate period as restated. Its entry in the top
        /// domain row's member list becomes the RestatedDimDom setting, and its cell in the
        /// restated row reads "Restated". If the layout lacks a restated dimension row, one is
        /// created with its label in the left domain column.
        /// </summary>
        public static void AddRestatedDomain(LayoutDetails lyt, ref Excel.Worksheet ws, string StDate, string EndDate)
        {
            int restateddomrow = 0;
            string oldcol = "";

            // RestatedDimDom is split on DomainElement.S_HycDimDom, used as a regex pattern; its
            // first two parts rejoined form the label written in the left domain column.
            string restateddom = Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["RestatedDimDom"]);
            int domrow = lyt.GetTopDomainRow();



            LayoutEditorBL _objLayout = new LayoutEditorBL();
            if (!IsRestatedPlaceholderPresentInLayout(lyt, ref ws, ref oldcol))
            {
                // The row of the last #STDT# top placeholder found becomes the restated row, and
                // AddPlaceholderToLayout puts a #DOM# placeholder there.
                foreach (Placeholder currPh in lyt.TopPlaceholders())
                {
                    if (currPh.PlaceholderId == "#STDT#")
                    {
                        restateddomrow = currPh.StartRow;
                    }
                }

                _objLayout.AddPlaceholderToLayout("#DOM#", true, ref lyt, ref ws, restateddomrow, lyt.TablePlaceholder.StartCol, PlaceholderType.Top);
                string[] restatedelements = Regex.Split(restateddom, DomainElement.S_HycDimDom);

                ws.get_Range(lyt.GetLeftDomainCol() + restateddomrow).Value2 = restatedelements[0] + DomainElement.S_HycDimDom + restatedelements[1];


            }
            else
            {
                // An existing restated row is taken to sit directly above the start-date row,
                // hence StartRow - 1.
                foreach (Placeholder currPh in lyt.TopPlaceholders())
                {
                    if (currPh.PlaceholderId == "#STDT#")
                    {
                        restateddomrow = currPh.StartRow - 1;
                        break;
                    }
                }
            }

            // Every table column in the restated row gets white continuous borders. Only date
            // columns of the given period get the domain change.
            for (int s = lyt.TablePlaceholder.StartCol.Asc(); s <= lyt.TablePlaceholder.EndCol.Asc(); s += 1)
            {
                ws.get_Range(s.Chr() + restateddomrow).Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                ws.get_Range(s.Chr() + restateddomrow).Borders.ColorIndex = ExcelColor2003.White;

                if (CustomDate.IsDatePlaceholder(ref ws, s.Chr(), restateddomrow, StDate, EndDate))
                {

                    string value = ExtensionMethods.ToNullString(ws.get_Range(s.Chr() + domrow).Value2);
                    List<string> vallist = new List<string>();
                    Placeholder rest = new Placeholder();
                    rest.PlaceholderId = "#DOM#";
                    rest.StartRow = restateddomrow;
                    rest.EndRow = restateddomrow;
                    rest.EndCol = lyt.TablePlaceholder.EndCol;
                    rest.StartCol = lyt.TablePlaceholder.StartCol;

                    // GetCurrentDomainPosition gives the index of the restated dimension in the
                    // member list, and the entry at that index is replaced. Example: position 1
                    // and list a, b, c become a, restated, c joined by S_DimCom. An empty cell
                    // starts from an empty list, where only position 0 can be inserted.
                    int restpos = lyt.GetCurrentDomainPosition(rest);
                    if (value != null)
                    {
                        vallist = Regex.Split(value, DomainElement.S_DimCom).ToList();                    
                        vallist.RemoveAt(restpos);

                    }
                    vallist.Insert(restpos, restateddom);
                    ws.get_Range(s.Chr() + domrow).Value2 = string.Join(DomainElement.S_DimCom, vallist.ToArray());


                    string[] elements = Regex.Split(restateddom, DomainElement.S_HycDimDom);
                    TaxonomyManaging objtaxo = new TaxonomyManaging();
                    string strLabel = objtaxo.GetLabelValue(elements[2], "http://www.xbrl.org/2003/role/label");


                    ws.get_Range(s.Chr() + restateddomrow).Value2 = "Restated";


                }


            }
            LayoutEditorBL _objLayout1 = new LayoutEditorBL();

            // Layouts are re-read so the user-label check sees the #DOM# placeholder that may have
            // just been added.
            List<LayoutDetails> lytList = _objLayout.GetLayoutDetailsFromSheet(ws.Name, true);
            lyt = _objLayout1.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lytList);

            AddDomainUserlabelPlaceholder(ref ws, lyt);
        }


        /// <summary>
        /// Clears the restated member from columns of the StDate..EndDate period, or from every
        /// column when either date is empty. It resets the list entry to "0" and blanks the
        /// restated-row cell; with IsRemove, matching custom-date columns are deleted as well. Once
        /// no restated column is left, the restated dimension row goes too, and the user label goes
        /// if no #DOM# remains.
        /// </summary>
        public static void RemoveRestatedDomain(LayoutDetails lyt, ref Excel.Worksheet ws, string StDate, string EndDate, bool IsRemove)
        {
            string value = "";
            int restateddomrow = 0;
            // Matching column letters are collected into a comma-joined string, e.g. ",D,F", which
            // is later trimmed to "D,F".
            if (StDate != "" && EndDate != "")
            {
                for (int c = lyt.TablePlaceholder.StartCol.Asc(); c <= lyt.TablePlaceholder.EndCol.Asc(); c += 1)
                {
                    if (CustomDate.IsDatePlaceholder(ref ws, c.Chr(), lyt.StartRow, StDate, EndDate))
                    {

                        if (IsRestatedPlaceholderPresent(lyt, c.Chr(), ref ws))
                        {
                            value = value + "," + c.Chr();

                        }
                    }
                }
            }
            else
            {
                for (int c = lyt.TablePlaceholder.StartCol.Asc(); c <= lyt.TablePlaceholder.EndCol.Asc(); c += 1)
                {
                    if (IsRestatedPlaceholderPresent(lyt, c.Chr(), ref ws))
                    {
                        value = value + "," + c.Chr();

                    }
                }
            }
            value = value.TrimStart(',');
            // The last #STDT# row is taken, and the restated row is the one directly above it.
            foreach (Placeholder currPh in lyt.TopPlaceholders())
            {
                if (currPh.PlaceholderId == "#STDT#")
                {
                    restateddomrow = currPh.StartRow;
                }
            }
            if (value != "")
            {
                string[] colarr = value.Split(',');
                // Columns are handled right to left so a shift-left deletion never moves a column
                // still waiting in colarr. With D and F, deleting F first leaves D where it was.
                for (int s = colarr.Length - 1; s > -1; s--)
                {


                    string strlebprevatt = "";
                    string endlebprevatt = "";

                    string restateddom = Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["RestatedDimDom"]);

                    string restrow = ExtensionMethods.ToNullString(ws.get_Range(colarr[s] + lyt.GetTopDomainRow()).Value2);

                    List<string> restlist = new List<string>();
                    Placeholder res = new Placeholder();
                    res.PlaceholderId = "#DOM#";
                    res.StartRow = restateddomrow - 1;
                    res.EndRow = restateddomrow - 1;
                    res.EndCol = lyt.TablePlaceholder.EndCol;
                    res.StartCol = lyt.TablePlaceholder.StartCol;

                    // The position is looked up for a #DOM# placeholder on the restated row, one
                    // above the start-date row, across the table's columns.
                    int restpos = lyt.GetCurrentDomainPosition(res);
                    if (restrow != null)
                    {
                        restlist = Regex.Split(restrow, DomainElement.S_DimCom).ToList();
                        restlist.RemoveAt(restpos);
                    }
                    // The entry is reset to "0" rather than removed, so the positions of the other
                    // dimensions in the list stay aligned.
                    restlist.Insert(restpos, "0");
                    ws.get_Range(colarr[s] + lyt.GetTopDomainRow()).Value2 = string.Join(DomainElement.S_DimCom, restlist.ToArray());

                    ws.get_Range(colarr[s] + (restateddomrow - 1)).Value2 = null;

                    // With dates given, a column is deleted only if its own custom dates equal
                    // StDate/EndDate; with empty dates any custom-date column goes. Deletion
                    // covers only the layout's actual rows and shifts cells left.
                    if (IsRemove)
                    {
                        if (CustomDate.IsCustomDatePlaceholder(ref ws, colarr[s], lyt.StartRow, ref strlebprevatt, ref endlebprevatt))
                        {
                            if (StDate != "" && EndDate != "")
                            {
                                if (strlebprevatt == StDate && endlebprevatt == EndDate)
                                {
                                    Excel.Range r = ws.get_Range(colarr[s] + lyt.GetActualStartRow(), colarr[s] + lyt.GetActualEndRow());
                                    r.Delete(Excel.XlDeleteShiftDirection.xlShiftToLeft);
                                }

                            }
                            else
                            {
                                Excel.Range r = ws.get_Range(colarr[s] + lyt.GetActualStartRow(), colarr[s] + lyt.GetActualEndRow());
                                r.Delete(Excel.XlDeleteShiftDirection.xlShiftToLeft);

                            }

                        }

                    }

                }
            }

            LayoutEditorBL _objLayout = new LayoutEditorBL();
            List<LayoutDetails> lytList = _objLayout.GetLayoutDetailsFromSheet(ws.Name, true);
            lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lytList);

            bool blnFound = false;
            // The re-read layout is scanned again, and the dimension row stays while any column
            // still holds the restated member.
            for (int c = lyt.TablePlaceholder.StartCol.Asc(); c <= lyt.TablePlaceholder.EndCol.Asc(); c += 1)
            {
                if (IsRestatedPlaceholderPresent(lyt, c.Chr(), ref ws))
                {
                    blnFound = true; break;
                }
            }

            int domrowno = 0;
            if (!blnFound)
            {
                if (IsRestatedDimensionPresent(lyt, ref ws, ref domrowno))
                {
                    // The cell in the restated row is selected before DeletePlaceholderFromLayout,
                    // which receives no cell of its own. The label in the left domain column is
                    // then cleared.
                    Excel.Range r = ws.get_Range(lyt.TablePlaceholder.StartCol + (restateddomrow - 1));
                    r.Select();

                    var message = _objLayout.DeletePlaceholderFromLayout();
                    ws.get_Range(lyt.GetLeftDomainCol() + (restateddomrow - 1)).Value2 = null;

                }
            }

            lytList = _objLayout.GetLayoutDetailsFromSheet(ws.Name, true);
            lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lytList);

            DeleteDomainUserlabelPlaceholder(ref ws, lyt);
        }
        /// <summary>
        /// True when column stcol's cell in the top domain row contains the RestatedDimDom text; an
        /// empty cell yields false.
        /// </summary>
        public static bool IsRestatedPlaceholderPresent(LayoutDetails lyt, string stcol, ref Excel.Worksheet ws)
        {
            string valstrestated = "";

            int restateddomrow = lyt.GetTopDomainRow();
            string restateddom = Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["RestatedDimDom"]);
            valstrestated = ExtensionMethods.ToNullString(ws.get_Range(stcol + restateddomrow).Value2);
            if (valstrestated != null)
            {
                if (valstrestated.Contains(restateddom))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// Scans the table columns left to right for a top domain cell containing the restated
        /// member. On the first hit strcol gets that column letter; otherwise strcol keeps the
        /// value passed in.
        /// </summary>
        public static bool IsRestatedPlaceholderPresentInLayout(LayoutDetails lyt, ref Excel.Worksheet ws, ref string strcol)
        {
            bool bln = false;

            int restateddomrow = lyt.GetTopDomainRow();
            string restateddom = Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["RestatedDimDom"]);


            for (int c = lyt.TablePlaceholder.StartCol.Asc(); c <= lyt.TablePlaceholder.EndCol.Asc(); c += 1)
            {
                string valstrestated = ExtensionMethods.ToNullString(ws.get_Range(c.Chr() + restateddomrow).Value2);
                if (valstrestated != null)
                {
                    if (valstrestated.Contains(restateddom))
                    {
                        strcol = c.Chr();
                        bln = true; break;
                    }
                }
            }

            return bln;
        }

        /// <summary>
        /// Finds the restated dimension's label row by scanning the left domain column from the
        /// layout's start row up to the row before the table. It matches on the first two
        /// S_HycDimDom parts of RestatedDimDom, and rowno gets the first match and stays untouched
        /// when there is none.
        /// </summary>
        public static bool IsRestatedDimensionPresent(LayoutDetails lyt, ref Excel.Worksheet ws, ref int rowno)
        {
            string restateddom = Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["RestatedDimDom"]);

            string[] restatedelements = Regex.Split(restateddom, DomainElement.S_HycDimDom);

            string Strrestate = restatedelements[0] + DomainElement.S_HycDimDom + restatedelements[1];

            for (int r = lyt.StartRow; r < lyt.TablePlaceholder.StartRow; r++)
            {
                string value = ExtensionMethods.ToNullString(ws.get_Range(lyt.GetLeftDomainCol() + r).Value2);

                if (value != null)
                {
                    if (value.Contains(Strrestate))
                    {
                        rowno = r;
                        return true;
                    }
                }
            }
            return false;
        }




        /// <summary>
        /// For a "Consolidated" report, gives each layout of each default sheet a consolidated
        /// column block if it has none. For any other report nature, it removes the consolidated
        /// columns and the nature-of-report dimension row from every sheet with a SheetID, plus the
        /// user label when no #DOM# remains.
        /// </summary>
        public static void GenerateConsolidateorStandaloneColumns()
        {


            Startup _objStartup = new Startup();
            Startup.UnlockAllSheets("");

            foreach (Excel.Worksheet columnSheet in CommonData._WORKBOOK.Sheets)
            {
                SheetDetails objShtBase = new SheetDetails(columnSheet.Name);
                if (objShtBase.SheetID == null || objShtBase.SheetID == "")
                    continue;

                

                    bool blnTwoColumnsPresent = false;
                    // The default-sheet filter applies only to Consolidated reports; otherwise all
                    // sheets with a SheetID are cleaned.
                    if (CommonData._NatureofReport == "Consolidated" && !SheetEditorBL.IsDefaultSheet(columnSheet.Name, ref blnTwoColumnsPresent))
                        continue;
                

                Excel.Worksheet objCurrws = CommonData._WORKBOOK.Sheets[columnSheet.Name] as Excel.Worksheet;
                LayoutEditorBL _objLayout = new LayoutEditorBL();
                List<LayoutDetails> lstLayout = _objLayout.GetLayoutDetailsFromSheet(objCurrws.Name, true);


                for (int lytcount = 0; lytcount < lstLayout.Count; lytcount++)
                {
                    LayoutDetails lyt = lstLayout[lytcount];

                    if (CommonData._NatureofReport == "Consolidated")
                    {
                        string tempstrCol = "";
                        if (!IsConsolidatedPlaceholderPresent(lyt, ref objCurrws, ref tempstrCol))
                        {
                            AddNatureOfReportDimension(lyt, ref objCurrws, ref lstLayout, "Consolidated");

                            lstLayout = _objLayout.GetLayoutDetailsFromSheet(columnSheet.Name, true);
                            lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lstLayout);
                        }
                    }
                    else
                    {
                        // Passing true deletes the consolidated columns themselves. The call does
                        // nothing and returns false unless the layout has both consolidated and
                        // standalone columns.
                        bool blnRemoveDOmain = RemoveNatureOfReportDomain(lyt, ref objCurrws, "Consolidated", true);

                        int tempRowNo = 0;
                        bool bln = false;
                        if (IsNatureOfReportDimensionPresent(lyt, ref objCurrws, ref tempRowNo))
                        {
                            LayoutEditorBL _objLayout1 = new LayoutEditorBL();

                            // The dimension label is cleared at the layout's start row, where
                            // SetConsolidatedDomain and SetStandaloneDomain create the
                            // nature-of-report row. The placeholder on that row is then deleted
                            // through the selected cell.
                            columnSheet.get_Range(lyt.GetLeftDomainCol() + lyt.StartRow).Value2 = "";
                            Excel.Range r = objCurrws.get_Range(lyt.TablePlaceholder.StartCol + lyt.StartRow);
                            r.Select();
                            var message = _objLayout1.DeletePlaceholderFromLayout();
                            bln = true;
                        }


                        // Layouts are re-read only when one of the removals changed the sheet.
                        if (bln || blnRemoveDOmain)
                        {
                            lstLayout = _objLayout.GetLayoutDetailsFromSheet(columnSheet.Name, true);
                            lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lstLayout);
                        }

                        // True only when the user label was deleted, which is the only case where
                        // the layout list is stale here.
                        if (DeleteDomainUserlabelPlaceholder(ref objCurrws, lyt))
                            lstLayout = _objLayout.GetLayoutDetailsFromSheet(columnSheet.Name, true);


                    }

                }

            }


            Startup.LockAllSheets("");

        }

        /// <summary>
        /// With strTag "Consolidated", copies the table's columns to the right and marks the copies
        /// consolidated. With "Standalone", copies them to the left of a table that already has
        /// consolidated columns and marks the copies standalone. Other tags do nothing; lyt is
        /// passed by value and lytList is refreshed for the caller.
        /// </summary>
        public static void AddNatureOfReportDimension(LayoutDetails lyt, ref Excel.Worksheet ws, ref List<LayoutDetails> lytList, string strTag)
        {
            string stcommoncol = "";
            LayoutEditorBL _objLayout = new LayoutEditorBL();

            if (strTag == "Consolidated")
            {
                if (!IsConsolidatedPlaceholderPresent(lyt, ref ws, ref stcommoncol))
                {

                    string stcopyCol = lyt.EndCol;
                    // The table's whole column block across the layout's actual rows is copied and
                    // inserted at lyt.EndCol, shifting cells right. stcopyCol keeps that letter as
                    // the first column of the copy.
                    Excel.Range sourceRng = ws.get_Range(lyt.TablePlaceholder.StartCol + lyt.GetActualStartRow(), lyt.TablePlaceholder.EndCol + lyt.GetActualEndRow());
                    Excel.Range destinationRng = ws.get_Range(lyt.EndCol + lyt.GetActualStartRow());
                    destinationRng.Insert(Excel.XlInsertShiftDirection.xlShiftToRight, sourceRng.Copy());

                    lytList = _objLayout.GetLayoutDetailsFromSheet(ws.Name, true);
                    lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lytList);

                    // Only unlocked cells in the copied columns are emptied, in rows from the
                    // table start up to but not including EndRow, so locked cells keep their
                    // copied content.
                    for (int l = lyt.TablePlaceholder.StartRow; l < lyt.TablePlaceholder.EndRow; l++)
                    {
                        for (int s = stcopyCol.Asc(); s <= lyt.TablePlaceholder.EndCol.Asc(); s += 1)
                        {
                            Excel.Range r = ws.get_Range(s.Chr() + l);
                            if ((bool)r.Locked == false)
                            {
                                r.Value2 = null;
                            }
                        }


                    }


                    // All table columns are set to width 30. SetConsolidatedDomain then copies the
                    // first table column's width onto the new columns.
                    ws.get_Range(lyt.TablePlaceholder.StartCol + lyt.StartRow, lyt.TablePlaceholder.EndCol + lyt.StartRow).EntireColumn.ColumnWidth = 30;
                    SetConsolidatedDomain(lyt, stcopyCol, lyt.TablePlaceholder.EndCol, ref ws);
                    lytList = _objLayout.GetLayoutDetailsFromSheet(ws.Name, true);


                }


            }
            else if (strTag == "Standalone")
            {
                string stcopyCol = lyt.TablePlaceholder.StartCol;
                string endcopyCol = lyt.TablePlaceholder.EndCol;

                string stdlabetCol = "";
                // A standalone copy is made only when consolidated columns exist and no standalone
                // column is found.
                if (IsConsolidatedPlaceholderPresent(lyt, ref ws, ref stdlabetCol))
                {
                    if (!IsStandaloneDomainPresent(lyt, ref ws, ref stcommoncol))
                    {

                        stcopyCol = lyt.TablePlaceholder.StartCol;

                        // Inserting at the table's start pushes the original columns right, so the
                        // copy fills the first colcnt + 1 columns. For a table C..E, colcnt is 2,
                        // the copy lands in C..E and the originals move to F..H.
                        int colcnt = lyt.TablePlaceholder.EndCol.Asc() - lyt.TablePlaceholder.StartCol.Asc();
                        Excel.Range sourceRng = ws.get_Range(lyt.TablePlaceholder.StartCol + lyt.GetActualStartRow(), lyt.TablePlaceholder.EndCol + lyt.GetActualEndRow());
                        Excel.Range destinationRng = ws.get_Range(lyt.TablePlaceholder.StartCol + lyt.GetActualStartRow());
                        destinationRng.Insert(Excel.XlInsertShiftDirection.xlShiftToRight, sourceRng.Copy());

                        lytList = _objLayout.GetLayoutDetailsFromSheet(ws.Name, true);
                        lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lytList);

                        endcopyCol = (lyt.TablePlaceholder.StartCol.Asc() + colcnt).Chr();


                        for (int l = lyt.TablePlaceholder.StartRow; l < lyt.TablePlaceholder.EndRow; l++)
                        {
                            for (int s = stcopyCol.Asc(); s <= endcopyCol.Asc(); s += 1)
                            {
                                Excel.Range r = ws.get_Range(s.Chr() + l);
                                if ((bool)r.Locked == false)
                                {
                                    r.Value2 = null;
                                }
                            }
                        }
                        ws.get_Range(lyt.TablePlaceholder.StartCol + lyt.StartRow, lyt.TablePlaceholder.EndCol + lyt.StartRow).EntireColumn.ColumnWidth = 30;

                    }
                }
                // This runs even when no copy was made, and then the span is the whole table.
                // SetStandaloneDomain still adds a missing dimension row but skips the columns if
                // a standalone column already exists.
                SetStandaloneDomain(lyt, stcopyCol, endcopyCol, ref ws);
                lytList = _objLayout.GetLayoutDetailsFromSheet(ws.Name, true);

            }


        }


        /// <summary>
        /// Ensures a nature-of-report dimension row exists, creating it at the layout's start row
        /// with a #DOM# placeholder and a label in the left domain column. If no column is
        /// consolidated yet, it then gives columns stcol..endcol the NatureOfReportConsolidated
        /// member and a header label.
        /// </summary>
        public static void SetConsolidatedDomain(LayoutDetails lyt, string stcol, string endcol, ref Excel.Worksheet ws)
        {
            int natureOfReportRow = 0;
            string natureOfReport = Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["NatureOfReportConsolidated"]);
            int domrow = lyt.GetTopDomainRow();

            LayoutEditorBL _objLayout;

            if (!IsNatureOfReportDimensionPresent(lyt, ref ws, ref natureOfReportRow))
            {
                _objLayout = new LayoutEditorBL();
                _objLayout.AddPlaceholderToLayout("#DOM#", true, ref lyt, ref ws, lyt.StartRow, lyt.TablePlaceholder.StartCol, PlaceholderType.Top);
                string[] matches = Regex.Split(natureOfReport, DomainElement.S_HycDimDom);
                ws.get_Range(lyt.GetLeftDomainCol() + lyt.StartRow).Value2 = matches[0] + DomainElement.S_HycDimDom + matches[1];
                natureOfReportRow = lyt.StartRow;


            }

            // stcol goes by ref, so an existing consolidated column overwrites it, but in that
            // case the loop is skipped.
            if (!IsConsolidatedPlaceholderPresent(lyt, ref ws, ref stcol))
            {

                for (int s = stcol.Asc(); s <= endcol.Asc(); s += 1)
                {
                    string value = ExtensionMethods.ToNullString(ws.get_Range(s.Chr() + domrow).Value2);
                    List<string> vallist = new List<string>();
                    Placeholder rest = new Placeholder();
                    rest.PlaceholderId = "#DOM#";
                    rest.StartRow = natureOfReportRow;
                    rest.EndRow = natureOfReportRow;
                    rest.EndCol = lyt.TablePlaceholder.EndCol;
                    rest.StartCol = lyt.TablePlaceholder.StartCol;

                    // The nature-of-report position is looked up for a #DOM# placeholder on the
                    // dimension row found or created above.
                    int natureOfReportRowPos = lyt.GetCurrentDomainPosition(rest);
                    if (value != null)
                    {
                        vallist = Regex.Split(value, DomainElement.S_DimCom).ToList();
                        vallist.RemoveAt(natureOfReportRowPos);

                    }
                    vallist.Insert(natureOfReportRowPos, natureOfReport);
                    ws.get_Range(s.Chr() + domrow).Value2 = string.Join(DomainElement.S_DimCom, vallist.ToArray());


                    string[] elements = Regex.Split(natureOfReport, DomainElement.S_HycDimDom);
                    TaxonomyManaging objtaxo = new TaxonomyManaging();
                    // The header uses the standard XBRL label role on the element named by the
                    // third split part. When the lookup returns that name unchanged, the literal
                    // "Consolidated" is written instead.
                    string strLabel = objtaxo.GetLabelValue(elements[2], "http://www.xbrl.org/2003/role/label");
                    if (strLabel != elements[2])
                        ws.get_Range(s.Chr() + lyt.StartRow).Value2 = strLabel;
                    else
                        ws.get_Range(s.Chr() + lyt.StartRow).Value2 = "Consolidated";

                    // Each new column takes the width of the table's first column.
                    int Endcolwidth = Convert.ToInt32(ws.get_Range(lyt.TablePlaceholder.StartCol + lyt.TablePlaceholder.StartRow).EntireColumn.ColumnWidth);
                    ws.get_Range(s.Chr() + lyt.StartRow).EntireColumn.ColumnWidth = Endcolwidth;

                }


                _objLayout = new LayoutEditorBL();

                List<LayoutDetails> lytList = _objLayout.GetLayoutDetailsFromSheet(ws.Name, true);
                lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lytList);

                AddDomainUserlabelPlaceholder(ref ws, lyt);
            }
        }

        /// <summary>
        /// Acts only when the table holds both consolidated and standalone columns, taking the
        /// consolidated ones for "Consolidated" or the others for "Standalone". It resets their
        /// nature-of-report entry to "0", blanks their header on the layout's start row and, with
        /// IsRemove, deletes them right to left. Returns true whenever it acted, even if no column
        /// matched.
        /// </summary>
        public static bool RemoveNatureOfReportDomain(LayoutDetails lyt, ref Excel.Worksheet ws, string strTag, bool IsRemove)
        {
            string strCommon = "";
            string strStd = "";

            LayoutEditorBL _objLayout = new LayoutEditorBL();
            if (IsConsolidatedPlaceholderPresent(lyt, ref ws, ref strCommon) && IsStandaloneDomainPresent(lyt, ref ws, ref strStd))
            {
                string value = "";

                if (strTag == "Consolidated")
                {
                    for (int c = lyt.TablePlaceholder.StartCol.Asc(); c <= lyt.TablePlaceholder.EndCol.Asc(); c += 1)
                    {
                        if (IsPlaceholderConsolidated(lyt, c.Chr(), ref ws))
                        {
                            value = value + "," + c.Chr();

                        }
                        value = value.TrimStart(',');
                    }
                }
                else if (strTag == "Standalone")
                {
                    for (int c = lyt.TablePlaceholder.StartCol.Asc(); c <= lyt.TablePlaceholder.EndCol.Asc(); c += 1)
                    {
                        if (!IsPlaceholderConsolidated(lyt, c.Chr(), ref ws))
                        {
                            value = value + "," + c.Chr();

                        }
                        value = value.TrimStart(',');
                    }

                }

                if (value != "")
                {
                    string[] colarr = value.Split(',');

                    string natureOfReport = Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["NatureOfReportConsolidated"]);
                    for (int s = colarr.Length - 1; s > -1; s--)
                    {
                        string rowvalue = ExtensionMethods.ToNullString(ws.get_Range(colarr[s] + lyt.GetTopDomainRow()).Value2);
                        List<string> vallist = new List<string>();
                        Placeholder rest = new Placeholder();
                        rest.PlaceholderId = "#DOM#";
                        rest.StartRow = lyt.StartRow;
                        rest.EndRow = lyt.StartRow;
                        rest.EndCol = lyt.TablePlaceholder.EndCol;
                        rest.StartCol = lyt.TablePlaceholder.StartCol;

                        int natureOfReportRowPos = lyt.GetCurrentDomainPosition(rest);
                        if (rowvalue != null)
                        {
                            vallist = Regex.Split(rowvalue, DomainElement.S_DimCom).ToList();
                            vallist.RemoveAt(natureOfReportRowPos);
                        }
                        vallist.Insert(natureOfReportRowPos, "0");
                        ws.get_Range(colarr[s] + lyt.GetTopDomainRow()).Value2 = string.Join(DomainElement.S_DimCom, vallist.ToArray());
                        ws.get_Range(colarr[s] + lyt.StartRow).Value2 = null;

                        if (IsRemove)
                        {
                            Excel.Range r = ws.get_Range(colarr[s] + lyt.GetActualStartRow(), colarr[s] + lyt.GetActualEndRow());
                            r.Delete(Excel.XlDeleteShiftDirection.xlShiftToLeft);

                        }

                    }
                }

                LayoutEditorBL _objLayout1 = new LayoutEditorBL();
                List<LayoutDetails> lytList = _objLayout1.GetLayoutDetailsFromSheet(ws.Name, true);
                lyt = _objLayout1.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lytList);


                DeleteDomainUserlabelPlaceholder(ref ws, lyt);
                return true;
            }
            else return false;

        }
        /// <summary>
        /// Works like SetConsolidatedDomain, but marks stcol..endcol with "0" at the
        /// nature-of-report position and an empty header cell, which is how
        /// IsStandaloneDomainPresent recognises them. The dimension label still comes from
        /// NatureOfReportConsolidated because both kinds share one dimension row.
        /// </summary>
        public static void SetStandaloneDomain(LayoutDetails lyt, string stcol, string endcol, ref Excel.Worksheet ws)
        {
            int natureOfReportRow = 0;
            string natureOfReport = "0";
            string natureOfReportConsolidated = Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["NatureOfReportConsolidated"]);
            int domrow = lyt.GetTopDomainRow();
            LayoutEditorBL _objLayout;
            if (!IsNatureOfReportDimensionPresent(lyt, ref ws, ref natureOfReportRow))
            {
                _objLayout = new LayoutEditorBL();
                _objLayout.AddPlaceholderToLayout("#DOM#", true, ref lyt, ref ws, lyt.StartRow, lyt.TablePlaceholder.StartCol, PlaceholderType.Top);

                string[] matches = Regex.Split(natureOfReportConsolidated, DomainElement.S_HycDimDom);
                ws.get_Range(lyt.GetLeftDomainCol() + lyt.StartRow).Value2 = matches[0] + DomainElement.S_HycDimDom + matches[1];

                natureOfReportRow = lyt.StartRow;
            }

            if (!IsStandaloneDomainPresent(lyt, ref ws, ref stcol))
            {

                for (int s = stcol.Asc(); s <= endcol.Asc(); s += 1)
                {
                    string value = ExtensionMethods.ToNullString(ws.get_Range(s.Chr() + domrow).Value2);
                    List<string> vallist = new List<string>();


                    Placeholder rest = new Placeholder();
                    rest.PlaceholderId = "#DOM#";
                    rest.StartRow = natureOfReportRow;
                    rest.EndRow = natureOfReportRow;
                    rest.EndCol = lyt.TablePlaceholder.EndCol;
                    rest.StartCol = lyt.TablePlaceholder.StartCol;

                    int natureOfReportRowPos = lyt.GetCurrentDomainPosition(rest);
                    if (value != null)
                    {
                        vallist = Regex.Split(value, DomainElement.S_DimCom).ToList();
                        vallist.RemoveAt(natureOfReportRowPos);

                    }
                    vallist.Insert(natureOfReportRowPos, natureOfReport);
                    ws.get_Range(s.Chr() + domrow).Value2 = string.Join(DomainElement.S_DimCom, vallist.ToArray());
                    ws.get_Range(s.Chr() + lyt.StartRow).Value2 = null;
                }

                _objLayout = new LayoutEditorBL();


                List<LayoutDetails> lytList = _objLayout.GetLayoutDetailsFromSheet(ws.Name, true);
                lyt = _objLayout.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lytList);

                AddDomainUserlabelPlaceholder(ref ws, lyt);

            }


           

        }
        /// <summary>
        /// Finds the first table column whose top domain cell contains the
        /// NatureOfReportConsolidated text. stcol gets it on success and keeps the value passed in
        /// otherwise.
        /// </summary>
        public static bool IsConsolidatedPlaceholderPresent(LayoutDetails lyt, ref Excel.Worksheet ws, ref string stcol)
        {
            int natureOfReportRow = lyt.GetTopDomainRow();
            string natureOfReport = Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["NatureOfReportConsolidated"]);

            for (int s = lyt.TablePlaceholder.StartCol.Asc(); s <= lyt.TablePlaceholder.EndCol.Asc(); s += 1)
            {
                string value = ExtensionMethods.ToNullString(ws.get_Range(s.Chr() + natureOfReportRow).Value2);
                if (value != null)
                {
                    if (value.Contains(natureOfReport))
                    {
                        stcol = s.Chr();

                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Single-column form of the consolidated check; an empty top domain cell yields false.
        /// </summary>
        public static bool IsPlaceholderConsolidated(LayoutDetails lyt, string stcol, ref Excel.Worksheet ws)
        {
            int natureOfReportRow = lyt.GetTopDomainRow();
            string natureOfReport = Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["NatureOfReportConsolidated"]);

            string value = ExtensionMethods.ToNullString(ws.get_Range(stcol + natureOfReportRow).Value2);
            if (value != null)
            {
                if (value.Contains(natureOfReport))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Looks for the nature-of-report label, the first two S_HycDimDom parts of the setting, in
        /// the left domain column between the layout's start row and the table's start row. rowno
        /// gets the first matching row.
        /// </summary>
        public static bool IsNatureOfReportDimensionPresent(LayoutDetails lyt, ref Excel.Worksheet ws, ref int rowno)
        {
            string natureOfReportConsolidated = Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["NatureOfReportConsolidated"]);

            string[] matches = Regex.Split(natureOfReportConsolidated, DomainElement.S_HycDimDom);

            string natureOfReport = matches[0] + DomainElement.S_HycDimDom + matches[1];

            for (int r = lyt.StartRow; r < lyt.TablePlaceholder.StartRow; r++)
            {
                string value = ExtensionMethods.ToNullString(ws.get_Range(lyt.GetLeftDomainCol() + r).Value2);

                if (value != null)
                {
                    if (value.Contains(natureOfReport))
                    {
                        rowno = r;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// A standalone column is an empty cell on the nature-of-report row within the span of a
        /// top #DOM# placeholder, and stcol gets the first one found. Without the dimension row the
        /// result is false.
        /// </summary>
        public static bool IsStandaloneDomainPresent(LayoutDetails lyt, ref Excel.Worksheet ws, ref string stcol)
        {
            int natureOfReportRow = 0;
            if (IsNatureOfReportDimensionPresent(lyt, ref ws, ref natureOfReportRow))
            {

                foreach (Placeholder currPh in lyt.TopPlaceholders())
                {
                    if (currPh.PlaceholderId == "#DOM#")
                    {
                        for (int s = currPh.StartCol.Asc(); s <= currPh.EndCol.Asc(); s += 1)
                        {
                            string value = ExtensionMethods.ToNullString(ws.get_Range(s.Chr() + natureOfReportRow).Value2);
                            if (value == null)
                            {
                                stcol = s.Chr();
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts table columns whose #STDT# cell and the cell one row below hold exactly stDt and
        /// endDt as text. When standalone columns exist, consolidated columns are skipped. Example:
        /// C and D standalone with current dates plus E and F consolidated give 2. Counts from
        /// several #STDT# placeholders add up.
        /// </summary>
        public static int GetDatePlaceholdercount(ref Excel.Worksheet currws, LayoutDetails lyt, string stDt, string endDt)
        {
            int dtpcecount = 0;
            string chkstndcol = "";
            bool bln = IsStandaloneDomainPresent(lyt, ref currws, ref chkstndcol);
            foreach (Placeholder currPhLayout in lyt.TopPlaceholders())
            {
                if (currPhLayout.PlaceholderId == "#STDT#")
                {
                    int r = 0;
                    int e = 0;
                    r = currPhLayout.StartRow;
                    e = currPhLayout.StartRow + 1;

                    for (int c = lyt.TablePlaceholder.StartCol.Asc(); c <= lyt.TablePlaceholder.EndCol.Asc(); c += 1)
                    {
                        if (bln)
                        {
                            if (!IsPlaceholderConsolidated(lyt, c.Chr(), ref currws))
                            {
                                string chkcrrstartdt = ExtensionMethods.ToNullString(currws.get_Range(c.Chr() + r).Value2);
                                string chkcrrenddt = ExtensionMethods.ToNullString(currws.get_Range(c.Chr() + e).Value2);
                                if (chkcrrstartdt != null && chkcrrenddt != null)
                                {
                                    if (chkcrrstartdt == stDt && chkcrrenddt == endDt)
                                    {
                                        dtpcecount++;

                                    }

                                }
                            }

                        }
                        else
                        {
                            string chkcrrstartdt = ExtensionMethods.ToNullString(currws.get_Range(c.Chr() + r).Value2);
                            string chkcrrenddt = ExtensionMethods.ToNullString(currws.get_Range(c.Chr() + e).Value2);
                            if (chkcrrstartdt != null && chkcrrenddt != null)
                            {
                                if (chkcrrstartdt == stDt && chkcrrenddt == endDt)
                                {
                                    dtpcecount++;

                                }

                            }
                        }
                    }



                }
            }
            return dtpcecount;
        }


        /// <summary>
        /// Adds the #DIMUSRLBL# placeholder two rows above the table when the layout has a top
        /// #DOM# but no user label, and makes the cell left of the table start on that row bold
        /// black. A table starting at C10 gets the placeholder on row 8 and the bold cell B8.
        /// </summary>
        public static void AddDomainUserlabelPlaceholder(ref Excel.Worksheet currws, LayoutDetails lyt)
        {
            if (lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top).Count > 0)
            {
                if (lyt.GetPlaceholderInRegion("#DIMUSRLBL#", PlaceholderType.Top).Count == 0)
                {
                    LayoutEditorBL _objLayout = new LayoutEditorBL();
                    _objLayout.AddPlaceholderToLayout("#DIMUSRLBL#", false, ref lyt, ref currws, lyt.TablePlaceholder.StartRow - 2, lyt.TablePlaceholder.StartCol, PlaceholderType.Top);
                    currws.get_Range((lyt.TablePlaceholder.StartCol.Asc() - 1).Chr() + (lyt.TablePlaceholder.StartRow - 2)).Font.ColorIndex = ExcelColor2003.Black;
                    currws.get_Range((lyt.TablePlaceholder.StartCol.Asc() - 1).Chr() + (lyt.TablePlaceholder.StartRow - 2)).Font.Bold = true;

                }
            }
        }

        /// <summary>
        /// Removes the user label, selected at the table's start column two rows above the table,
        /// once no top #DOM# remains. Returns true only when it deleted one, so callers know to
        /// re-read layouts.
        /// </summary>
        public static bool DeleteDomainUserlabelPlaceholder(ref Excel.Worksheet currws, LayoutDetails lyt)
        {
            if (lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top).Count == 0)
            {
                if (lyt.GetPlaceholderInRegion("#DIMUSRLBL#", PlaceholderType.Top).Count > 0)
                {
                    LayoutEditorBL _objLayout = new LayoutEditorBL();
                    Excel.Range r = currws.get_Range(lyt.TablePlaceholder.StartCol + (lyt.TablePlaceholder.StartRow - 2));
                    r.Select();
                    
                    var message = _objLayout.DeletePlaceholderFromLayout();
                    return true;
                }

            }
            return false;

        }

        /// <summary>
        /// Removes custom-date columns from every layout with a top #STDT# on each sheet with a
        /// SheetID. Current-period columns always go; previous and previous-to-previous ones go
        /// only when another column of the layout holds the matching period formula.
        /// </summary>
        public static void DeleteCustomdatesFromSheet()
        {
            Startup _objStartup = new Startup();
            Startup.UnlockAllSheets("");

            foreach (Excel.Worksheet columnSheet in CommonData._WORKBOOK.Sheets)
            {
                SheetDetails objShtBase = new SheetDetails(columnSheet.Name);
                if (objShtBase.SheetID == null || objShtBase.SheetID == "")
                    continue;


                Excel.Worksheet objCurrws = CommonData._WORKBOOK.Sheets[columnSheet.Name] as Excel.Worksheet;
                LayoutEditorBL _objLayout = new LayoutEditorBL();
                List<LayoutDetails> lstLayout = _objLayout.GetLayoutDetailsFromSheet(objCurrws.Name, true);

                string currStDt = GetPlaceholderValue.GlobalCurrentStartDate().ToString("dd/MM/yyyy"); 
                string currEndDt = GetPlaceholderValue.GlobalCurrentEndDate().ToString("dd/MM/yyyy");   
                string prevendDt = GetPlaceholderValue.GlobalPreviousEndDate().ToString("dd/MM/yyyy");
                string prevstrDt = GetPlaceholderValue.GlobalPreviousStartDate().ToString("dd/MM/yyyy");
                string prevtoprevendDt = GetPlaceholderValue.GlobalPreviousToPreviousEndDate().ToString("dd/MM/yyyy");
                string prevtoprevstrDt = GetPlaceholderValue.GlobalPreviousToPreviousStartDate().ToString("dd/MM/yyyy");

                for (int lytcount = 0; lytcount < lstLayout.Count; lytcount++)
                {
                    LayoutDetails lyt = lstLayout[lytcount];
                    if(lyt.GetPlaceholderOfType("#STDT#", PlaceholderType.Top).Count==0)
                        continue;

                    string crrStrt = "";
                    string crrEnd = "";
                    bool blnRemprevstDt = false;
                    bool blrprevFrmula = false;
                    bool blrprevtoprevFrmula = false;

                    // The configured formula texts for the previous and previous-to-previous start
                    // dates. Below they are compared case-insensitively with a cell formula
                    // stripped of '=' at both ends.
                    string setprevtostdt = CommonData._APPCONFIG.PreviousStartDate;
                    string setprevtoprevstdt = CommonData._APPCONFIG.PrevToPrevStartDate;

                    Placeholder chkstart = lyt.GetPlaceholderOfType("#STDT#", PlaceholderType.Top)[0];
                    for (int c = lyt.TablePlaceholder.StartCol.Asc(); c <= lyt.TablePlaceholder.EndCol.Asc(); c += 1)
                    {


                        // This first pass only records whether any start-date cell uses either
                        // formula, and the second pass relies on these flags.
                        string tempcchkdt = columnSheet.get_Range(c.Chr() + chkstart.StartRow).Formula.ToString();
                        if (tempcchkdt.StartsWith("="))
                        {
                            if (tempcchkdt.Trim('=').ToLower() == setprevtostdt.ToLower())
                                blrprevFrmula = true;
                            if (tempcchkdt.Trim('=').ToLower() == setprevtoprevstdt.ToLower())
                                blrprevtoprevFrmula = true;
                        }
                    }
                    for (int c = lyt.TablePlaceholder.StartCol.Asc(); c <= lyt.TablePlaceholder.EndCol.Asc(); c += 1)
                    {
                        crrStrt = "";
                        crrEnd = "";
                        // crrStrt and crrEnd are reset for each column because the call fills them
                        // by ref.
                        if (CustomDate.IsCustomDatePlaceholder(ref objCurrws, c.Chr(), lyt.StartRow, ref crrStrt, ref crrEnd))
                        {
                            if (crrStrt == currStDt && crrEnd == currEndDt)
                            {
                                Excel.Range r = objCurrws.get_Range(c.Chr() + lyt.GetActualStartRow(), c.Chr() + lyt.GetActualEndRow());
                                r.Delete(Excel.XlDeleteShiftDirection.xlShiftToLeft);
                                blnRemprevstDt = true;
                                // After a shift-left deletion the next column slides into this
                                // letter, so c steps back to inspect it again.
                                c--;
                            }
                            else if (crrStrt == prevstrDt && crrEnd == prevendDt)
                            {
                                // A previous-period column is deleted only if a formula-driven
                                // column for that period exists and this column's own start date
                                // is not a formula, so the formula column is the one kept.
                                if (blrprevFrmula)
                                {
                                    string tempcchkdt = columnSheet.get_Range(c.Chr() + chkstart.StartRow).Formula.ToString();
                                    if (!tempcchkdt.StartsWith("="))
                                    {
                                        Excel.Range r = objCurrws.get_Range(c.Chr() + lyt.GetActualStartRow(), c.Chr() + lyt.GetActualEndRow());
                                        r.Delete(Excel.XlDeleteShiftDirection.xlShiftToLeft);
                                        blnRemprevstDt = true;
                                        c--;
                                    }
                                }

                            }
                            else if (crrStrt == prevtoprevstrDt && crrEnd == prevtoprevendDt)
                            {
                                if (blrprevtoprevFrmula)
                                {
                                    string tempcchkdt = columnSheet.get_Range(c.Chr() + chkstart.StartRow).Formula.ToString();
                                    if (!tempcchkdt.StartsWith("="))
                                    {
                                        Excel.Range r = objCurrws.get_Range(c.Chr() + lyt.GetActualStartRow(), c.Chr() + lyt.GetActualEndRow());
                                        r.Delete(Excel.XlDeleteShiftDirection.xlShiftToLeft);
                                        blnRemprevstDt = true;
                                        c--;
                                    }
                                }

                            }
                        }
                    }
                    // Layouts are re-read only if a column was deleted in this layout.
                    if (blnRemprevstDt)
                        lstLayout = _objLayout.GetLayoutDetailsFromSheet(columnSheet.Name, true);

                }
            }

            Startup.LockAllSheets("");

        }

        /// <summary>
        /// For each sheet named in ToAddSht that has a SheetID, places Logo.jpg at I1 and Home.jpg
        /// at J1 from the Images folder under CommonData.FolderSettingsPath. Each picture is 50
        /// points wide, as tall as row 1, and embedded rather than linked. The home picture is
        /// renamed Shape1 and hyperlinked to Navigator!B17.
        /// </summary>
        public static void InsertImangesInTemplate(List<string> ToAddSht)
        {
            Startup _objStartup = new Startup();
            Startup.UnlockAllSheets("");

            // Loop through each sheet - Insert images in the Sheet

            foreach (Excel.Worksheet columnSheet in CommonData._WORKBOOK.Sheets)
            {
                if (!ToAddSht.Contains(columnSheet.Name))
                    continue;

                SheetDetails objShtBase = new SheetDetails(columnSheet.Name);
                if (objShtBase.SheetID == null || objShtBase.SheetID == "")
                    continue;

                    Excel.Worksheet objCurrws = CommonData._WORKBOOK.Sheets[columnSheet.Name] as Excel.Worksheet;

                    objCurrws.Select(Type.Missing);

                    Excel.Range myRange;
                    Int32 leftPosition;
                    int sWidth;
                    int sHeight;

                    myRange = objCurrws.get_Range("I1", Type.Missing);
                    leftPosition = Convert.ToInt32(myRange.Left);
                    sWidth = Convert.ToInt32(myRange.Width);
                    sHeight = Convert.ToInt32(myRange.Height);
                    objCurrws.Shapes.AddPicture(CommonData.FolderSettingsPath + "\\Images\\Logo.jpg", Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoCTrue, leftPosition, 0, 50, sHeight);

                    myRange = objCurrws.get_Range("j1", Type.Missing);
                    leftPosition = Convert.ToInt32(myRange.Left);
                    sWidth = Convert.ToInt32(myRange.Width);
                    sHeight = Convert.ToInt32(myRange.Height);

                    Excel.Shape shape = objCurrws.Shapes.AddPicture(CommonData.FolderSettingsPath + "\\Images\\Home.jpg", Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoCTrue, leftPosition, 0, 50, sHeight);
                    shape.Select(Type.Missing);
                    // The hyperlink is attached by looking the picture up under the name just set,
                    // with an empty address and Navigator!B17 as the sub-address inside the
                    // workbook.
                    shape.Name = "Shape1";
                    objCurrws.Hyperlinks.Add(objCurrws.Shapes.Item("Shape1"), "", "Navigator!B17", "", "");


                
            }
            // As in the other batch methods, relocking happens only after every listed sheet has
            // been processed.
            Startup.LockAllSheets("");
        }       
    }
}
