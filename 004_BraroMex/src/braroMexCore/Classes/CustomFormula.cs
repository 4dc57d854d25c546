/*
 * Builds Excel cell formulas on calculation sheets, either from configured rules or from period
 * labels. GetCustomFormula loads rule records from the "CustomFormula" XML into
 * CommonData._CustomFormulaSheet, which SetCustomFormula reads afterwards, so the load has to run
 * first. SetCustomFormula applies each rule whose source and destination are the given sheet. For
 * every value column it combines the rows named by the rule's SourcePrimary tokens, as split by
 * GetSourcePrimary, into one formula and writes it into the row matching DestinationPrimary.
 * SetBeginingAndEndingFormula empties period-start rows that hold formulas on the sheets listed in
 * SetBeginningSheets. It then links each period-start row of the current-period group and company
 * layouts to the matching period-end row of the previous-period layout.
 */
using braroMex.IXVIVEL.Classes.Constant;

using braroMex.Data.ManageCalculationSheet;

using braroMex.Utility;



using Microsoft.Office.Interop.Excel;



using System;

using System.Collections.Generic;

using System.Linq;

using System.Xml.Linq;




using braroMex.Data.TablePlaceHolderFormula;


using System.Dynamic;

using ADODB;

using NewFormulaBuilder.Class;




namespace braroMex.braroMexCore.Classes

{
    public class CustomFormula

    {
        #region accessors

        /// <summary>
        /// Names of the worksheets that SetBeginingAndEndingFormula will process; any sheet not in
        /// this list is skipped. Matching is an exact, case-sensitive comparison with the worksheet
        /// name. Nothing in this class adds entries, so callers must fill the list before that
        /// method runs.
        /// </summary>
        public static List<string> SetBeginningSheets = new List<string>();

        /// <summary>
        /// Element ids whose period-start rows SetBeginingAndEndingFormula leaves untouched in
        /// every pass: they are not cleared and never get linked to a previous-period end row. They
        /// are compared with ElHref.ElementId() as is, without the ":P" suffix used elsewhere.
        /// </summary>
        private static List<string> SkipTotalElements = new List<string>()
        {
            "sg-as_PropertyPlantAndEquipment",
            "sg-as_IntangibleAssetsOtherThanGoodwill"
        };

        #endregion //accessors

        #region methods
        



        /// <summary>

        /// To get details on object type elements for custom formula settings.

        /// </summary>

        public static void GetCustomFormula()

        {

            #region initialization


            // Init all formula 
            CommonData._CustomFormulaSheet = new List<CustomFormulaSheet>();

           
            // The shared rule list has just been replaced by an empty one, so a repeated call
            // drops earlier rules instead of duplicating them. If GetXml yields null the list
            // stays empty rather than null, and SetCustomFormula then finds nothing to apply.
            XDocument xDoc = CommonData.GetXml("CustomFormula");



            if (xDoc != null)

            {

                List<XElement> elementList = (from xele in xDoc.Root.Elements("Sheet")

                                              select xele).ToList();



                // Only direct children of the root named CustomFormula become rules, and each one
                // produces exactly one CustomFormulaSheet entry.
                foreach (XElement el in xDoc.Root.Elements("CustomFormula"))

                {

                    // type and Dependent are optional. They stay null when the attribute is
                    // absent, and an attribute present with an empty value is also stored as null,
                    // so consumers see a single "not set" state for both cases.
                    string type = null;

                    string dependent = null;

                    IEnumerable<XAttribute> attributeList = el.Attributes();



                    // Walking the element's own attributes means the Value reads below happen only
                    // for attributes known to exist, so a missing type or Dependent never causes a
                    // null dereference.
                    foreach (XAttribute attrib in attributeList)

                    {

                        if (attrib.Name.LocalName == "type")

                        {

                            if (!string.IsNullOrEmpty(el.Attribute("type").Value))

                            {

                                type = el.Attribute("type").Value;

                            }

                            else

                            {

                                type = null;

                            }

                        }



                        if (attrib.Name.LocalName == "Dependent")

                        {

                            if (!string.IsNullOrEmpty(el.Attribute("Dependent").Value))

                            {

                                dependent = el.Attribute("Dependent").Value;

                            }

                            else

                            {

                                dependent = null;

                            }

                        }

                    }


                    #region create custom formula sheet from app config xml
                    // Unlike type and Dependent, the six source and destination attributes are
                    // read without a presence check, so every CustomFormula element must carry all
                    // of them. Attribute returns null for a missing one, and reading Value then
                    // throws, ending the load with only the earlier rules added.
                    CommonData._CustomFormulaSheet.Add(

                                                        new CustomFormulaSheet()

                                                        {


                                                            SourceSheet = el.Attribute("SourceSheet").Value,

                                                            SourcePrimary = el.Attribute("SourcePrimary").Value,

                                                            SourceDimension = el.Attribute("SourceDimension").Value,

                                                            DestinationSheet = el.Attribute("DestinationSheet").Value,

                                                            DestinationPrimary = el.Attribute("DestinationPrimary").Value,

                                                            DestinationDimension = el.Attribute("DestinationDimension").Value,

                                                            type = type,

                                                            Dependent = dependent

                                                        }

                                                      );
                    #endregion //create custom formula sheet from app config xml
                }
            }


            #endregion initialization
        }



        /// <summary>

        /// To set custom formula for group level and company level with object type

        /// </summary>
        /// <param name="SheetName"></param>

        public static void SetCustomFormula(string SheetName)

        {
            #region initialization
            SheetEditorBL sheeteditorBl = new SheetEditorBL();
            #endregion init

            try
            {
                #region set custom formula

                // If the shared rule list is null nothing is written, but the finally block below
                // still calls LockAllSheets for the sheet.
                if (CommonData._CustomFormulaSheet != null)

                {

                    Dictionary<string, SheetDetails> sheetDetailsToDuplicate = new Dictionary<string, SheetDetails>();



                    // Only rules whose source and destination both name this sheet apply, so every
                    // cell address built below is a reference within the same worksheet.
                    List<CustomFormulaSheet> customFormula = CommonData._CustomFormulaSheet.FindAll(

                                                                    p => p.SourceSheet == SheetName && p.DestinationSheet == SheetName);



                    // Sheets are unlocked only when at least one rule applies; the relock in the
                    // finally block runs either way.
                    if (customFormula != null && customFormula?.Count > 0)

                    {

                        Startup.UnlockAllSheets(SheetName);

                        // Sheet details are fetched once, and their Layouts are reused for every
                        // applicable rule.
                        SheetDetails sheetDetails = sheeteditorBl?.GetSheetDetails(SheetName, true, true);



                        foreach (CustomFormulaSheet formula in customFormula)

                        {
                            #region initialize source and destination as list

                            List<string> addressList = new List<string>();
                             
                            // Because of the filter above, both lookups resolve to the same
                            // worksheet. srcWS supplies the row labels and dimension headers, and
                            // desWS supplies the target rows.
                            Worksheet srcWS = CommonData._WORKBOOK.Sheets[formula.SourceSheet] as Worksheet;

                            Worksheet desWS = CommonData._WORKBOOK.Sheets[formula.DestinationSheet] as Worksheet;

                            #endregion initialize source and destination as list
                            foreach (LayoutDetails layout in sheetDetails.Layouts)

                            {
                                #region initialize placeholder for getting source and destination primary
                                // colVal is the column holding each row's primary-element text,
                                // and CurrDimrow is the header row used for the dimension check.
                                // Both are taken per layout.
                                Placeholder primCells = layout.GetPrecedencePlaceholder("#PRIM#");

                                string colVal = layout.GetLeftPrimaryCol();

                                Placeholder domCells = layout.GetPrecedencePlaceholder("#DOM#");

                                int CurrDimrow = layout.GetTopDomainRow();
                                #endregion

                                // Only layouts whose primary placeholder runs down the rows are
                                // handled. The loops below read element labels down colVal and
                                // treat each column from StartCol to EndCol as a separate value
                                // column.
                                if (layout.IsPlaceholderVertical(primCells))

                                {

                                    #region initialize source primary and dimension as list

                                    // Token list built from SourcePrimary. For example,
                                    // "+x_A~-x_B" becomes "+", "x_A", "-", "x_B".
                                    List<string> sourcePrimary = GetSourcePrimary(formula.SourcePrimary);

                                    List<string> sourceDimension = GetSourceDimension(formula.SourceDimension);

                                    #endregion

                                    // Asc turns column letters into numbers so the loop can step
                                    // through them, and Chr turns each number back into a letter
                                    // when addresses are built. Every column gets its own formula,
                                    // made only from that column's cells.
                                    for (int col = Convert.ToInt32(layout.TablePlaceholder.StartCol.Asc()); col <= Convert.ToInt32(layout.TablePlaceholder.EndCol.Asc()); col++)
                                    {

                                        #region check source dimension present or not

                                        // colContent collects the formula body for the current
                                        // column and starts empty for each column, so no terms
                                        // carry over between columns.
                                        string colContent = string.Empty;

                                        // When SourceDimension is set, a column is used only if
                                        // its header cell at CurrDimrow contains that text as a
                                        // substring. An empty header converts to an empty string
                                        // and is therefore skipped.
                                        if (!string.IsNullOrEmpty(formula.SourceDimension))

                                        {

                                            string compareMember = Convert.ToString(

                                                                            srcWS.Range[col.Chr() + CurrDimrow].Value2);

                                            if (!(compareMember.Contains(formula.SourceDimension)))

                                            {

                                                continue;        // Move next column

                                            }

                                        }

                                        #endregion check source dimension present or not



                                        #region this part is used to copy value of group without start and ending balance (for custom formula)

                                        // srcRowAdd records the element ids already placed in this
                                        // column's formula, so a later row carrying the same
                                        // element is not added a second time.
                                        List<string> srcRowAdd = new  List<string>();

                                        for (int row = layout.TablePlaceholder.StartRow; row <= layout.TablePlaceholder.EndRow; row++)

                                        {

                                            #region get primary element from source

                                            // Rows whose primary cell is empty are ignored in this
                                            // pass.
                                            string src = Convert.ToString(srcWS.Range[colVal + row].Value2);



                                            if (string.IsNullOrEmpty(src)) continue;



                                            PrimaryElement PRelements = new PrimaryElement();

                                            // SetElHrfLabRol splits the cell text into the element
                                            // reference and the label role that the checks below
                                            // use.
                                            PRelements.SetElHrfLabRol(src);

                                            int currMatchCount = 0;

                                            string concatStr = string.Empty;

                                            string prefixStr = string.Empty;

                                            // Period-start rows get ":P" appended, so a rule can
                                            // name the period-start row of an element separately
                                            // from its other rows. SourcePrimary and
                                            // DestinationPrimary must use the same suffix to match
                                            // those rows.
                                            string backgroundElement = PRelements.ElHref.ElementId();

                                            if (PRelements.LabelRole.EndsWith("ReportingPeriodStartLabel") || PRelements.LabelRole == "http://www.xbrl.org/2003/role/periodStartLabel")

                                            {

                                                backgroundElement = backgroundElement + ":P";

                                            }

                                            #endregion



                                            #region compare source to destination element

                                            // prefixStr keeps the last operator token seen before
                                            // the matching element. currMatchCount counts every
                                            // token before the match, operators included, so an
                                            // element that is the very first token gets no
                                            // operator put in front of it.
                                            foreach (string str in sourcePrimary)

                                            {

                                                if (str == "+" || str == "-" || str == "*" || str == "/")

                                                {

                                                    prefixStr = str;

                                                }



                                                if (backgroundElement == str)

                                                {

                                                    // This continue moves to the next token, not the
                                                    // next row, so an element already used adds nothing
                                                    // more from this row.
                                                    if (srcRowAdd.Contains(backgroundElement)) continue;

                                                    srcRowAdd.Add(backgroundElement);

                                                    concatStr = string.Empty;



                                                    // Worked example with tokens "+", "x_A", "-", "x_B",
                                                    // where x_A sits in row 10 and x_B in row 12 of
                                                    // column C. Row 10 matches after one token with
                                                    // prefix "+", giving "+C10". Row 12 matches after
                                                    // three tokens with prefix "-", giving "+C10-C12".
                                                    if (currMatchCount > 0)

                                                    {

                                                        colContent = colContent + prefixStr;

                                                    }



                                                    concatStr = concatStr + col.Chr() + row;



                                                    // The "@" separator is appended only when the
                                                    // formula already has content and no operator token
                                                    // came before the matching element.
                                                    if (!string.IsNullOrEmpty(colContent) && prefixStr == string.Empty)

                                                    {

                                                        colContent = colContent + "@";

                                                    }



                                                    if (concatStr != string.Empty)

                                                    {

                                                        colContent = colContent + concatStr;

                                                    }
                                                    // Only the first matching token for a row
                                                    // contributes, so each row adds at most one address.
                                                    break;

                                                }
                                                else

                                                {
                                                    currMatchCount = currMatchCount + 1;
                                                }

                                            }
                                            #endregion compare source to destination element
                                        }
                                        #endregion this part is used to copy value of group without start and ending balance (for custom formula)



                                        #region this part is used to copy value of group only start and ending balance (for custom formula)

                                        // A second pass over the same rows finds the single
                                        // destination row for this column and writes the column's
                                        // collected formula into it.
                                        for (int Rowdst = layout.TablePlaceholder.StartRow;

                                                 Rowdst <= layout.TablePlaceholder.EndRow; Rowdst++)

                                        {

                                            bool IsStringnull = false;

                                            // Destination rows are identified the same way as
                                            // source rows, including the ":P" suffix on
                                            // period-start labels, so DestinationPrimary is
                                            // compared with the same form of id.
                                            string primaryStr = Convert.ToString(desWS.Range[colVal + Rowdst].Value2);



                                            if (string.IsNullOrEmpty(primaryStr)) continue;





                                            PrimaryElement priElement = new PrimaryElement();

                                            priElement.SetElHrfLabRol(primaryStr);
                                            string ElementIdForDestination = priElement.ElHref.ElementId();

                                            if (priElement.LabelRole.EndsWith("ReportingPeriodStartLabel") || priElement.LabelRole == "http://www.xbrl.org/2003/role/periodStartLabel")

                                            {
                                                ElementIdForDestination = ElementIdForDestination + ":P";
                                            }
                                            // Only the first row whose id equals
                                            // DestinationPrimary is considered. The break below
                                            // ends the search whether or not a formula was
                                            // written.
                                            if (ElementIdForDestination == formula.DestinationPrimary)

                                            {
                                                var destinationCell = desWS.Range[col.Chr() + Rowdst];

                                                // An existing formula is overwritten only when the
                                                // rule has a SourcePrimary. With an empty
                                                // SourcePrimary the cell is filled only if it had no
                                                // formula. Nothing is written when no source row
                                                // matched in this column.
                                                string cellFormula = ZeroFormulaCalculation.GetFormulaForCell(ref destinationCell);

                                                if ((string.IsNullOrEmpty(cellFormula) || !string.IsNullOrEmpty(formula.SourcePrimary)) && !string.IsNullOrEmpty(colContent))
                                                {
                                                    // Each "+" becomes "+1*", and the first character,
                                                    // the leading operator, is then dropped. From the
                                                    // example above, "+C10-C12" becomes "+1*C10-C12",
                                                    // then "1*C10-C12", and is written as "=1*C10-C12".
                                                    string formulaText = colContent.Replace("+", "+1*");

                                                    formulaText = formulaText.Substring(1, formulaText.Length - 1);

                                                    // IsStringnull is only an out value of the helper
                                                    // and is not read afterwards.
                                                    CalculationSheetHelper.SetFormulaFormatForRange(false, destinationCell, "=" + formulaText, false, out IsStringnull);
                                                }
                                                break;
                                            }
                                        }

                                        #endregion this part is used to copy value of group only start and ending balance (for custom formula)
                                    }
                                }
                            }
                        }
                    }

                }

                #endregion set custom formula
            }
            catch (Exception ex)

            {

                throw ex;

            }

            finally

            {

                // Relocks the sheet on every exit, including when no rule applied and when an
                // exception is propagating to the caller.
                Startup.LockAllSheets(SheetName);

            }

        }



        /// <summary>

        /// To get source primary from AppConfig xml



        /// (eg; Source primary format in appconfig: -1~sg-flst_BalanceSheetAbstract~sg-flst_OrdinarySharesMember:mn)

        /// </summary>

        /// <param name="srcList"> ~ seperated source primary list</param>

        /// <returns>List of string containing all source primary values</returns>

        public static List<string> GetSourcePrimary(string srcList)

        {

            // A null or empty input returns an empty list, which leaves SetCustomFormula with no
            // tokens to match.
            List<string> sourcePrimary = new List<string>();



            if (!string.IsNullOrEmpty(srcList))

            {

                // Splitting on "~" gives one segment per element, and any segment may start with
                // an operator character.
                string[] splitList = srcList.Split('~');



                // A value without "~" is added whole, so a lone entry keeps any leading operator
                // attached. For example, "+x_A" stays a single token and is compared as is.
                if (splitList.Length > 1)

                {

                    foreach (string lst in splitList)

                    {
                        #region iterate src list to check operator base on it, insert into list
                        string prefixStr = string.Empty;

                        string concatStr = string.Empty;

                        string modified = string.Empty;



                        // Each segment must be non-empty: Substring(0, 1) throws on an empty
                        // segment, such as one produced by "~~" or a trailing "~".
                        modified = lst.Substring(0, 1);

                        if (modified == "+" || modified == "-" || modified == "*" || modified == "/")

                        {

                            // A leading operator becomes its own token ahead of the rest of the
                            // segment, so "-x_B" yields "-" then "x_B". A segment that is only an
                            // operator also adds an empty token after it.
                            sourcePrimary.Add(modified);

                            sourcePrimary.Add(lst.Substring(1, lst.Length - 1));

                        }

                        else

                        {

                            sourcePrimary.Add(lst);

                        }

                        #endregion

                    }

                }

                else

                {

                    #region No operator add as is
                    sourcePrimary.Add(srcList);
                    #endregion
                }

            }

            return sourcePrimary;

        }



        /// <summary>

        /// To get source dimension from AppConfig xml



        /// (eg; Source primary format in appconfig: -1~sg-flst_BalanceSheetAbstract~sg-flst_OrdinarySharesMember:mn)

        /// </summary>

        /// <param name="dimList"> ~ seperated source dimension list</param>

        /// <returns>List of string containing all source dimension values</returns>

        public static List<string> GetSourceDimension(string dimList)

        {

            // Tokenizes the same way as GetSourcePrimary. Empty input gives an empty list, a value
            // without "~" is returned as one entry, and a leading "+", "-", "*" or "/" on a
            // segment is split off as its own token.
            List<string> sourceDimension = new List<string>();



            if (!string.IsNullOrEmpty(dimList))

            {

                string[] splitList = dimList.Split('~');



                if (splitList.Length > 1)

                {

                    foreach (string dim in splitList)

                    {

                        #region iterate src list to check operator base on it, insert into list
                        string prefixStr = string.Empty;



                        string concatStr = string.Empty;



                        string modified = string.Empty;



                        // An empty segment makes Substring(0, 1) throw, so the value must not
                        // contain "~~" or end in "~".
                        modified = dim.Substring(0, 1);



                        if (modified == "+" || modified == "-" || modified == "*" || modified == "/")

                        {

                            sourceDimension.Add(modified);

                            sourceDimension.Add(dim.Substring(1, dim.Length - 1));

                        }

                        else

                        {

                            sourceDimension.Add(dim);

                        }
                        #endregion 
                    }

                }

                else

                {
                    #region No operator add as is
                    sourceDimension.Add(dimList);
                    #endregion
                }

            }

            return sourceDimension;

        }




        /// <summary>

        /// To set start date and end date formula from AppConfig xml

        /// </summary>

        public static void SetBeginingAndEndingFormula(string sheetName)

        {

            try

            {

                #region Initialization
                SheetEditorBL sheetEditor = new SheetEditorBL();


                // Every sheet of the workbook is visited. A sheet is processed only if it is not
                // locked, is listed in SetBeginningSheets, and has active sheet details. When
                // sheetName is given it must also have exactly that name; a null or empty
                // sheetName processes every sheet that qualifies.
                foreach (Worksheet xlWorkSheet in CommonData._WORKBOOK.Sheets)

                {

                    // The worksheet name is upper-cased before the lookup, so the locked list is
                    // checked against upper-case names.
                    if (CommonData._LOCKEDSHEETNAMES.Contains(xlWorkSheet.Name.ToUpper()))

                    {

                        continue;

                    }



                    if (SetBeginningSheets.Contains(xlWorkSheet.Name) == false)

                    {

                        continue;

                    }



                    SheetDetails sheetDetails = sheetEditor.GetSheetDetails(xlWorkSheet.Name, false, false);

                    if ((sheetDetails == null || sheetDetails.IsActive == false))

                    {

                        continue;

                    }

                    if (!string.IsNullOrEmpty(sheetName))

                    {



                        if (xlWorkSheet.Name != sheetName)

                        {

                            continue;

                        }

                    }


                    LayoutEditorBL layoutEditorBl = new LayoutEditorBL();
                    // Layouts are read from the sheet itself. The group and company steps below
                    // take currSheetLayout[0], so the sheet needs at least one layout or that
                    // indexing throws.
                    List<LayoutDetails> currSheetLayout = layoutEditorBl.GetLayoutDetailsFromSheet(xlWorkSheet.Name, true);

                    #endregion init

                    // First pass: on every layout, each period-start row whose first value cell
                    // holds a formula is emptied from StartCol to EndCol, so that it can be
                    // relinked below.
                    for (int layout = 0; layout < currSheetLayout.Count; layout++)

                    {

                        #region start period calculation

                        // The whole primary column of the layout is read in one call. The list is
                        // then indexed by row minus StartRow, so it must hold one entry per table
                        // row, empty rows included.
                        List<string> primElStrList = CommonData.GetListValues(

                                                            xlWorkSheet.Range[

                                                                currSheetLayout[layout].GetLeftPrimaryCol() + (

                                                                    currSheetLayout[layout].TablePlaceholder.StartRow),

                                                                currSheetLayout[layout].GetLeftPrimaryCol() + (

                                                                    currSheetLayout[layout].TablePlaceholder.EndRow)

                                                              ], false);



                        List<PrimaryElement> prels = new List<PrimaryElement>();

                        foreach (string currPrel in primElStrList)

                        {

                            prels.Add(new PrimaryElement(currPrel));

                        }



                        for (int row = currSheetLayout[layout].TablePlaceholder.StartRow; row <= currSheetLayout[layout].TablePlaceholder.EndRow; row++)

                        {

                            string currPrimStr = primElStrList[row - currSheetLayout[layout].TablePlaceholder.StartRow];



                            if (string.IsNullOrEmpty(currPrimStr)) continue;



                            PrimaryElement currPrel =

                                prels[row - currSheetLayout[layout].TablePlaceholder.StartRow];



                            // Only rows with a period-start label role are considered: either the
                            // standard role or one ending in ReportingPeriodStartLabel.
                            if (currPrel.LabelRole != "http://www.xbrl.org/2003/role/periodStartLabel"

                                    && !currPrel.LabelRole.EndsWith("ReportingPeriodStartLabel"))

                            {

                                continue;

                            }



                            #region skip total elements

                            if (SkipTotalElements.Contains(currPrel.ElHref.ElementId()))

                            {

                                continue;

                            }

                            #endregion



                            #region check whether formula is present in current cell

                            string formula = string.Empty;

                            // A failed Formula read is swallowed and leaves formula empty, so that
                            // row is skipped just like one without a formula.
                            try

                            {
                                #region takes formula of starting cell of layout first element
                                // Only the StartCol cell is checked. A row that has a formula
                                // there is cleared across all of its columns, even where other
                                // cells hold constants.
                                formula = Convert.ToString(xlWorkSheet.Range[
                                                    currSheetLayout[layout].TablePlaceholder.StartCol + row
                                                ].Formula);
                                #endregion
                            }

                            catch { }

                            // Rows whose first value cell holds a typed constant instead of a
                            // formula are left as they are.
                            if (string.IsNullOrEmpty(formula) || !formula.StartsWith("="))

                            {

                                continue;

                            }

                            #endregion



                            #region if formula is present in current cell, clear the row up to the ending column
                            //set column to empty
                            var range = xlWorkSheet.Range[currSheetLayout[layout].TablePlaceholder.StartCol + row, currSheetLayout[layout].TablePlaceholder.EndCol + row];
                            // Cleared cells get dotted borders and are unlocked, which in Excel
                            // lets users edit them while the sheet is protected.
                            range.Value2 = null;
                            range.Borders.LineStyle = XlLineStyle.xlDot;
                            range.Locked = false;
                            #endregion
                        }

                        #endregion // start period calculation

                    }



                    #region ending period calculation also first layout

                    #region calculate once

                    // The four period boundaries are computed once per sheet as dd/MM/yyyy
                    // strings, and the header checks below compare each layout against them.
                    DateTime startDate = GetPlaceholderValue.GlobalCurrentStartDate();

                    string currentStartDate = startDate.ToString("dd/MM/yyyy");



                    DateTime endDate = GetPlaceholderValue.GlobalCurrentEndDate();

                    string currentEndDate = endDate.ToString("dd/MM/yyyy");



                    DateTime prevStartDate = GetPlaceholderValue.GlobalPreviousStartDate();

                    string prevStartDateVal = prevStartDate.ToString("dd/MM/yyyy");



                    DateTime prevEndDate = GetPlaceholderValue.GlobalPreviousEndDate();

                    string prevEndDateVal = prevEndDate.ToString("dd/MM/yyyy");

                    #endregion



                    GroupCompanyEditor groupCompanyEditor = new GroupCompanyEditor();

                    #region First Layout for Group level

                    // Finds the group-level layouts related to the sheet's first layout. The
                    // company-level block below repeats the same steps for "Company".
                    List<LayoutDetails> groupLayouts = groupCompanyEditor.GetRelatedLayoutsForGroupCompany(

                                                                            currSheetLayout[0], xlWorkSheet, "Group");

                    if (groupLayouts != null && groupLayouts.Count > 0)

                    {

                        LayoutDetails currLayout = null, prevLayout = null;

                        #region get same layout for current and previous year
                        // A layout whose header carries the current-period dates becomes
                        // currLayout; otherwise, one carrying the previous-period dates becomes
                        // prevLayout. When several layouts match, the last one wins.
                        for (int latOrder = 0; latOrder < groupLayouts.Count; latOrder++)
                        {
                            var layoutDetail = groupLayouts[latOrder];

                            List<DateValue> compareDateValues = new List<DateValue>();

                            CustomDateEditor customDateEditor = new CustomDateEditor();

                            bool headerFound = false;

                            #region check whether header have dates as a value
                            if (CustomDateEditor.CheckWhetherDateIsPresentInCurrentColumnRange(currentStartDate, currentEndDate,
                                                                            layoutDetail.TablePlaceholder.StartCol,
                                                                            layoutDetail.TablePlaceholder.EndCol,
                                                                            xlWorkSheet, layoutDetail, out headerFound))
                            {
                                currLayout = layoutDetail;
                            }
                            else if (CustomDateEditor.CheckWhetherDateIsPresentInCurrentColumnRange(prevStartDateVal, prevEndDateVal,
                                                                                    layoutDetail.TablePlaceholder.StartCol,
                                                                                    layoutDetail.TablePlaceholder.EndCol,
                                                                                    xlWorkSheet, layoutDetail, out headerFound))
                            {

                                prevLayout = layoutDetail;

                            }
                            #endregion

                        }
                        #endregion
                        // Without a current-period layout, nothing is changed at group level.
                        if (currLayout != null)

                        {

                            #region initialize primary element string

                            string colValue = currLayout.GetLeftPrimaryCol();



                            var tempPrimElStrList = CommonData.GetListValues(

                                                    xlWorkSheet.Range[

                                                        colValue + (currLayout.TablePlaceholder.StartRow),

                                                        colValue + (currLayout.TablePlaceholder.EndRow)

                                                    ], false);



                            List<PrimaryElement> tempPrels = new List<PrimaryElement>();

                            foreach (string currPrel in tempPrimElStrList)

                            {

                                tempPrels.Add(new PrimaryElement(currPrel));

                            }

                            #endregion



                            // Each period-start row of the current layout is cleared and unlocked,
                            // then relinked to the previous period's value when a matching
                            // end-period row is found.
                            for (int row = currLayout.TablePlaceholder.StartRow;

                                row <= currLayout.TablePlaceholder.EndRow; row++)

                            {

                                string currPrimStr = tempPrimElStrList[row - currLayout.TablePlaceholder.StartRow];



                                if (string.IsNullOrEmpty(currPrimStr))

                                {

                                    continue;

                                }



                                PrimaryElement currPrel =

                                    tempPrels[row - currLayout.TablePlaceholder.StartRow];



                                if (currPrel.LabelRole != "http://www.xbrl.org/2003/role/periodStartLabel"

                                        && !currPrel.LabelRole.EndsWith("ReportingPeriodStartLabel"))

                                {

                                    continue;

                                }



                                #region skip total elements

                                if (SkipTotalElements.Contains(currPrel.ElHref.ElementId()))

                                {

                                    continue;

                                }

                                #endregion



                                #region First pass

                                var range = xlWorkSheet.Range[currLayout.TablePlaceholder.StartCol + row,

                                    currLayout.TablePlaceholder.EndCol + row];

                                range.Value2 = null;

                                range.Borders.LineStyle = XlLineStyle.xlDot;

                                range.Locked = false;



                                // Relinking needs a previous-period layout that differs from the
                                // current one. Without one, the row stays empty and editable.
                                if (prevLayout != null && currLayout.LayoutID != prevLayout.LayoutID)

                                {

                                    // The previous layout's rows are scanned, but the label is
                                    // read from the current layout's primary column (colValue), so
                                    // both layouts are expected to share that column.
                                    for (int prevLayoutR = prevLayout.TablePlaceholder.StartRow;

                                                prevLayoutR <= prevLayout.TablePlaceholder.EndRow; prevLayoutR++)

                                    {

                                        #region check whether formula present on ending period in the similar row as per previous layout

                                        string prevLayoutEndFormula = Convert.ToString(xlWorkSheet.Range[

                                                                        colValue + prevLayoutR].Value2);



                                        if (string.IsNullOrEmpty(prevLayoutEndFormula))

                                        {

                                            continue;

                                        }






                                        PrimaryElement endPeriodPElement = new PrimaryElement();

                                        endPeriodPElement.SetElHrfLabRol(prevLayoutEndFormula);



                                        // The link target is the first row with the same element
                                        // reference as this row and a period-end label role. The
                                        // current layout's period-start value is thus taken from
                                        // the previous layout's period-end value.
                                        if (endPeriodPElement.ElHref == currPrel.ElHref

                                            && (endPeriodPElement.LabelRole == "http://www.xbrl.org/2003/role/periodEndLabel"

                                                || endPeriodPElement.LabelRole.EndsWith("ReportingPeriodEndLabel")))

                                        {

                                            #region apply first formula in exact row

                                            // Assigning one text to the multi-cell range puts the
                                            // same formula, pointing at StartCol, into every cell.
                                            // The loop below then points each later column at its
                                            // own column. With StartCol C, EndCol E, row 12 and
                                            // prevLayoutR 40, the result is C12 "=1*C40", D12
                                            // "=1*D40" and E12 "=1*E40".
                                            range.Value2 = "=1*" + currLayout.TablePlaceholder.StartCol + prevLayoutR;

                                            // The linked row is locked, so it cannot be edited
                                            // while the sheet is protected, unlike rows that found
                                            // no match.
                                            range.Locked = true;



                                            #region apply same formula through ending column

                                            for (int columnChr = (currLayout.TablePlaceholder.StartCol.Asc() + 1);

                                                columnChr <= currLayout.TablePlaceholder.EndCol.Asc(); columnChr++)

                                            {

                                                xlWorkSheet.Range[columnChr.Chr() + row].Value2 =

                                                    "=1*" + columnChr.Chr() + prevLayoutR;

                                            }

                                            #endregion apply same formula through ending column



                                            // Only the first matching end-period row is used, and
                                            // the scan of the previous layout stops here.
                                            break;

                                            #endregion apply first formula in exact row      



                                        }

                                        #endregion check whether formula present on ending period in the similar row as per previous layout
                                    }
                                }
                                #endregion
                            }

                        }
                    }

                    #endregion



                    #region Other layout for company level

                    // Company-level layouts get the same treatment as the group ones, with the two
                    // differences noted below.
                    List<LayoutDetails> companyLayouts = groupCompanyEditor.GetRelatedLayoutsForGroupCompany(

                                                                            currSheetLayout[0], xlWorkSheet, "Company");

                    if (companyLayouts != null && companyLayouts.Count > 0)

                    {

                        LayoutDetails currLayout = null, prevLayout = null;

                        

                        #region gets same layout for current and previous year
                        // Unlike the group loop, the previous-period test is a separate if. A
                        // layout whose header matches both date ranges can therefore become both
                        // currLayout and prevLayout, and the LayoutID check below then skips
                        // relinking.
                        for (int latOrder = 0; latOrder < companyLayouts.Count; latOrder++)

                        {

                            var layoutDetail = companyLayouts[latOrder];

                            List<DateValue> compareDateValues = new List<DateValue>();

                            CustomDateEditor customDateEditor = new CustomDateEditor();

                            bool headerFound = false;

                            if (CustomDateEditor.CheckWhetherDateIsPresentInCurrentColumnRange(currentStartDate, currentEndDate,

                                                                            layoutDetail.TablePlaceholder.StartCol,

                                                                            layoutDetail.TablePlaceholder.EndCol,

                                                                            xlWorkSheet, layoutDetail, out headerFound))

                            {

                                currLayout = layoutDetail;

                            }

                            if (CustomDateEditor.CheckWhetherDateIsPresentInCurrentColumnRange(prevStartDateVal, prevEndDateVal,

                                                                                    layoutDetail.TablePlaceholder.StartCol,

                                                                                    layoutDetail.TablePlaceholder.EndCol,

                                                                                    xlWorkSheet, layoutDetail, out headerFound))

                            {

                                prevLayout = layoutDetail;

                            }

                        }
                        #endregion



                        if (currLayout != null)

                        {

                            #region initialize primary element

                            string colValue = currLayout.GetLeftPrimaryCol();

                            var tempPrimElStrList = CommonData.GetListValues(

                                                    xlWorkSheet.Range[

                                                        colValue + (currLayout.TablePlaceholder.StartRow),

                                                        colValue + (currLayout.TablePlaceholder.EndRow)

                                                    ], false);



                            List<PrimaryElement> tempPrels = new List<PrimaryElement>();

                            foreach (string currPrel in tempPrimElStrList)

                            {

                                tempPrels.Add(new PrimaryElement(currPrel));

                            }

                            #endregion



                            for (int row = currLayout.TablePlaceholder.StartRow;

                                row <= currLayout.TablePlaceholder.EndRow; row++)

                            {

                                // Here each row's primary text is read straight from its cell, not
                                // from the prefetched list used at group level.
                                string currPrimStr = Convert.ToString(xlWorkSheet.Range[colValue + row].Value2);



                                if (string.IsNullOrEmpty(currPrimStr))

                                {

                                    continue;

                                }



                                PrimaryElement currPrel = new PrimaryElement();

                                currPrel.SetElHrfLabRol(currPrimStr);



                                if (currPrel.LabelRole != "http://www.xbrl.org/2003/role/periodStartLabel"

                                        && !currPrel.LabelRole.EndsWith("ReportingPeriodStartLabel"))

                                {

                                    continue;

                                }



                                #region skip total elements

                                if (SkipTotalElements.Contains(currPrel.ElHref.ElementId()))

                                {

                                    continue;

                                }

                                #endregion



                                #region First pass

                                var range = xlWorkSheet.Range[currLayout.TablePlaceholder.StartCol + row,

                                    currLayout.TablePlaceholder.EndCol + row];

                                range.Value2 = null;

                                range.Borders.LineStyle = XlLineStyle.xlDot;

                                range.Locked = false;



                                // Same condition as at group level: a row is relinked only from a
                                // different layout that carries the previous-period dates.
                                if (prevLayout != null && currLayout.LayoutID != prevLayout.LayoutID)

                                {

                                    for (int prevLayoutR = prevLayout.TablePlaceholder.StartRow;

                                            prevLayoutR <= prevLayout.TablePlaceholder.EndRow; prevLayoutR++)

                                    {

                                        string prevLayoutEndFormula = Convert.ToString(xlWorkSheet.Range[

                                                                        colValue + prevLayoutR].Value2);



                                        if (string.IsNullOrEmpty(prevLayoutEndFormula))

                                        {

                                            continue;

                                        }



                                        PrimaryElement endPeriodPElement = new PrimaryElement();

                                        endPeriodPElement.SetElHrfLabRol(prevLayoutEndFormula);



                                        if (endPeriodPElement.ElHref == currPrel.ElHref

                                            && (endPeriodPElement.LabelRole == "http://www.xbrl.org/2003/role/periodEndLabel"

                                                || endPeriodPElement.LabelRole.EndsWith("ReportingPeriodEndLabel")))

                                        {

                                            #region apply first formula in exact row

                                            // Same two-step fill as at group level: every cell
                                            // first gets the StartCol reference of prevLayoutR,
                                            // then each later column is pointed at its own column
                                            // of that row.
                                            range.Value2 = "=1*" + currLayout.TablePlaceholder.StartCol + prevLayoutR;

                                            range.Locked = true;



                                            #region apply same formula through ending column

                                            for (int columnChr = (currLayout.TablePlaceholder.StartCol.Asc() + 1);

                                                columnChr <= currLayout.TablePlaceholder.EndCol.Asc(); columnChr++)

                                            {

                                                xlWorkSheet.Range[columnChr.Chr() + row].Value2 =

                                                    "=1*" + columnChr.Chr() + prevLayoutR;

                                            }

                                            #endregion apply same formula through ending column



                                            break;

                                            #endregion apply first formula in exact row                                    

                                        }
                                    }
                                }
                                #endregion
                            }

                        }

                    }



                    #endregion



                    #endregion ending period calculation also first layout

                }

            }

            catch (Exception ex)

            {

                throw ex;

            }

        }



        /// <summary>

        /// To update orignal details (not required)

        /// </summary>

        private static void UpdateOrignalPeriodStartFormula(List<string> primElStrList,

                                                            List<PrimaryElement> prels,

                                                            PrimaryElement currPrel, string currPrimStr, int currRow,

                                                            Worksheet ws, LayoutDetails lytd)

        {

            // For each row with the same element reference and the same primary text as
            // currPrimStr, the formula in its StartCol cell is rewritten so that every referenced
            // row points at that element's period-start row instead.
            for (int counter = 0; counter < primElStrList.Count; counter++)

            {

                if (prels[counter].ElHref != currPrel.ElHref || primElStrList[counter] != currPrimStr)

                {

                    continue;

                }



                string formula = string.Empty;

                try

                {

                    // A failed read leaves formula empty, which makes the row be skipped.
                    formula = Convert.ToString(ws.Range[lytd.TablePlaceholder.StartCol +

                                                            (lytd.TablePlaceholder.StartRow + counter)].Formula);

                }

                catch { }

                if (string.IsNullOrEmpty(formula) || !formula.StartsWith("="))

                {

                    continue;

                }



                string tempFormulaText = formula;



                // Terms are split only on "+". Each term has "1*" removed and "-" trimmed from
                // both ends, leaving the address whose row is read.
                string[] splitFormula = formula.Split('+');



                for (int splitCounter = 0; splitCounter < splitFormula.Length; splitCounter++)

                {

                    string cellAddress = splitFormula[splitCounter].Replace("1*", string.Empty).Trim('-');

                    int initialRow = cellAddress.GetRowFromCellAddress();



                    for (int primCount = 0; primCount < prels.Count; primCount++)

                    {

                        // prels is indexed by row minus StartRow, so each referenced row must lie
                        // inside the layout's table. The first entry for the same element whose
                        // lower-cased role contains PeriodStartWord is chosen.
                        if (prels[primCount].ElHref !=

                                    prels[initialRow - lytd.TablePlaceholder.StartRow].ElHref

                                        || !prels[primCount].LabelRole.ToLower().Contains(CalculationSheetHelper.PeriodStartWord))

                        {

                            continue;

                        }



                        // For example, with StartCol C and StartRow 10, a term C15 whose element
                        // has its period-start entry at index 2 becomes C12.
                        tempFormulaText = tempFormulaText.Replace(lytd.TablePlaceholder.StartCol + initialRow,

                                lytd.TablePlaceholder.StartCol + (lytd.TablePlaceholder.StartRow + primCount));

                        break;

                    }

                }



                // Only a changed formula is written back, and it goes into the StartCol cell of
                // currRow, not of the row it was read from.
                if (tempFormulaText != formula)

                {

                    var range = ws.Range[lytd.TablePlaceholder.StartCol + currRow];

                    range.Value2 = tempFormulaText;

                    range.Borders[XlBordersIndex.xlEdgeTop].LineStyle = XlLineStyle.xlContinuous;

                    range.Borders[XlBordersIndex.xlEdgeBottom].LineStyle = XlLineStyle.xlContinuous;

                    range.Borders[XlBordersIndex.xlEdgeTop].Weight = XlBorderWeight.xlThin;

                    range.Borders[XlBordersIndex.xlEdgeBottom].Weight = XlBorderWeight.xlThin;

                    range.Locked = true;

                    // Copying the cell across StartCol to EndCol lets Excel shift its relative
                    // references to each target column and carries its formatting along.
                    range.Copy(ws.Range[lytd.TablePlaceholder.StartCol + currRow, lytd.TablePlaceholder.EndCol + currRow]);

                }

            }

        }

        #endregion //methods
    }

}
