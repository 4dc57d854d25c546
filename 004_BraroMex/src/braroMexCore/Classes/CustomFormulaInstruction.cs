/*
 * Loads cross-sheet text instructions from a settings XML file into a static list, then turns each
 * one into an Excel formula that quotes source-sheet values in a remark column of a destination
 * sheet. ReadCustomFormulaInstruction must run first. Until it finds the file the list stays null,
 * and every other method returns false or does nothing. ContainSrcSheet and ContainDestSheet
 * report which sheets an instruction links. SetCustomFormulaInstruction finds the instruction's
 * line-item row on both sheets, builds one context per column from its end date and group/company
 * flags, pairs destination columns with matching source columns, and writes a concatenating
 * formula beside the destination table while that sheet is unlocked.
 */
using System;
using System.Collections.Generic;
using braroMex.IXVIVEL.Classes.Constant;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.Classes;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Pairs a source and a destination cell description with the template text and the position
    /// that control how source values appear on the destination sheet.
    /// </summary>
    internal class CustomFormulaInstruction
    {
        #region Declaration

        /// <summary>
        /// Shared store of the instructions read from the settings file. It is null until a load
        /// finds the file and is replaced on each load. The query and write methods see whatever
        /// the last load kept, including a partial list if parsing stopped midway.
        /// </summary>
        private static List<CustomFormulaInstruction> CustomFormInstList = null;

        #endregion

        #region Properties

        /// <summary>
        /// Where the quoted value comes from: the line-item href, sheet name and dimension/domain
        /// pairs parsed from the Source element.
        /// </summary>
        private CustomFormInstr _SrcCell;
        public CustomFormInstr SrcCell
        {
            get { return _SrcCell; }
            set { _SrcCell = value; }
        }

        /// <summary>
        /// Row whose remark column receives the text; its SheetName also decides which instructions
        /// SetCustomFormulaInstruction runs for a given sheet.
        /// </summary>
        private CustomFormInstr _DestCell;
        public CustomFormInstr DestCell
        {
            get { return _DestCell; }
            set { _DestCell = value; }
        }

        private List<UniqContext> _srcUniqCtx;
        public List<UniqContext> srcUniqCtx
        {
            get { return _srcUniqCtx; }
            set { _srcUniqCtx = value; }
        }

        private List<UniqContext> _destUniqCtx;
        public List<UniqContext> destUniqCtx
        {
            get { return _destUniqCtx; }
            set { _destUniqCtx = value; }
        }

        /// <summary>
        /// Template text from the Text element, trimmed; its [Dest-Cell] and [Src-Val] placeholders
        /// are replaced when the formula is built.
        /// </summary>
        private string _TextValue;
        public string TextValue
        {
            get { return _TextValue; }
            set { _TextValue = value; }
        }

        /// <summary>
        /// Position attribute of the Text element. "Right" merges all matched columns of a row into
        /// one remark; any other value keys the text by the table's last column.
        /// </summary>
        private string _TextPos;
        public string TextPos
        {
            get { return _TextPos; }
            set { _TextPos = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true and replaces destSheetList with the destination sheet name of each
        /// instruction whose source is wsName, one entry per instruction, so names can repeat. When
        /// nothing matches or no list is loaded, it returns false and leaves destSheetList
        /// untouched.
        /// </summary>
        public static bool ContainSrcSheet(string wsName, ref List<string> destSheetList)
        {
            if (CustomFormInstList != null)
            {
                // FindAll returns an empty list rather than null when nothing matches, so the
                // count test decides the result.
                List<CustomFormulaInstruction> lSrcList =
                    CustomFormInstList.FindAll(p => p.SrcCell.SheetName == wsName);
                if (lSrcList != null && lSrcList.Count > 0)
                {
                    destSheetList = new List<string>();
                    foreach (CustomFormulaInstruction item in lSrcList)
                        destSheetList.Add(item.DestCell.SheetName);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// True when at least one loaded instruction writes into wsName; false when no list is
        /// loaded.
        /// </summary>
        public static bool ContainDestSheet(string wsName)
        {
            if (CustomFormInstList != null)
                return CustomFormInstList.Find(p => p.DestCell.SheetName == wsName) != null ? true : false;
            else
                return false;
        }

        /// <summary>
        /// Rebuilds the instruction list from CustomFormulaInstruction.xml in the settings folder;
        /// when the file is absent, the previous list (or null) is kept. Any exception is logged
        /// and swallowed. Because the new list is assigned before parsing, a failure partway
        /// through the file leaves only the instructions read so far.
        /// </summary>
        public static void ReadCustomFormulaInstruction()
        {
            try
            {
                //Check File
                if (System.IO.File.Exists(System.IO.Path.Combine(CommonData.FolderSettingsPath, "CustomFormulaInstruction.xml")))
                {
                    // Resolves the ids written in the file into the hrefs that
                    // PrimaryElement.ElHref is later compared against.
                    TaxonomyManaging tManager = new TaxonomyManaging();

                    string filename = System.IO.Path.Combine(CommonData.FolderSettingsPath, "CustomFormulaInstruction.xml");
                    System.Xml.Linq.XDocument xDoc = System.Xml.Linq.XDocument.Load(filename);

                    CustomFormInstList = new List<CustomFormulaInstruction>();
                    //Set Data
                    foreach (System.Xml.Linq.XElement xElm in xDoc.Root.Elements("CustomFormulaInstruction"))
                    {
                        CustomFormulaInstruction cFormInst = new CustomFormulaInstruction();

                        //Source
                        cFormInst.SrcCell = new CustomFormInstr();
                        System.Xml.Linq.XElement xSrc = xElm.Element("Source");
                        // Each Source and Destination element must carry Lineitem, Sheet and
                        // Domain attributes; a missing one makes .Value throw, which ends the load
                        // through the catch.
                        cFormInst.SrcCell.LineItem = tManager.GetHrefById((string)xSrc.Attribute("Lineitem").Value);
                        cFormInst.SrcCell.SheetName = (string)xSrc.Attribute("Sheet").Value;
                        cFormInst.SrcCell.DomainList = new List<DomainElement>();
                        // An empty Domain attribute leaves DomainList empty rather than null.
                        if (!string.IsNullOrEmpty(xSrc.Attribute("Domain").Value))
                        {
                            // Domain holds pairs separated by '~', each written as
                            // dimension|domain, so "a|b~c|d" gives two DomainElements. An entry
                            // without '|' makes dimDom[1] throw and stops the load.
                            string[] dommList = xSrc.Attribute("Domain").Value.Split(new char[] { '~' });
                            foreach (string domm in dommList)
                            {
                                string[] dimDom = domm.Split(new char[] { '|' });	//index zero= dim, index-one=dom
                                cFormInst.SrcCell.DomainList.Add(new DomainElement()
                                {
                                    DimHref = tManager.GetHrefById(dimDom[0]),
                                    DomHref = tManager.GetHrefById(dimDom[1])
                                });
                            }
                        }

                        //Destination
                        System.Xml.Linq.XElement xDest = xElm.Element("Destination");
                        cFormInst.DestCell = new CustomFormInstr();
                        // Parsed exactly like the source, so the same attribute rules apply.
                        cFormInst.DestCell.LineItem = tManager.GetHrefById((string)xDest.Attribute("Lineitem").Value);
                        cFormInst.DestCell.SheetName = (string)xDest.Attribute("Sheet").Value;
                        cFormInst.DestCell.DomainList = new List<DomainElement>();
                        if (!string.IsNullOrEmpty(xDest.Attribute("Domain").Value))
                        {
                            string[] dommList = xDest.Attribute("Domain").Value.Split(new char[] { '~' });
                            foreach (string domm in dommList)
                            {
                                string[] dimDom = domm.Split(new char[] { '|' });	//index zero= dim, index-one=dom
                                cFormInst.DestCell.DomainList.Add(new DomainElement()
                                {
                                    DimHref = tManager.GetHrefById(dimDom[0]),
                                    DomHref = tManager.GetHrefById(dimDom[1])
                                });
                            }
                        }

                        //Text
                        cFormInst.TextValue = xElm.Element("Text").Value.Trim();
                        // The Text element must have a Position attribute; its value is compared
                        // against "Right" when writing.
                        cFormInst.TextPos = (string)xElm.Element("Text").Attribute("Position").Value;

                        CustomFormInstList.Add(cFormInst);
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are only logged; callers get no signal and see whatever list state the
                // failure left.
                ApplicationLog.WriteLog(exc);
            }
        }

        /// <summary>
        /// Builds and writes the remark formulas for each instruction whose destination is wsName,
        /// or for all instructions when wsName is null. A first pass caches the layouts of every
        /// sheet involved. A second pass builds per-column contexts on the source and destination
        /// sheets, matches them and writes the formulas. An exception inside either pass is logged
        /// and stops the remaining instructions.
        /// </summary>
        public static void SetCustomFormulaInstruction(string wsName)
        {
            if (CustomFormInstList != null && CustomFormInstList.Count > 0)
            {
                try
                {
                    // Set once a matching instruction's sheets can both be looked up; if no
                    // instruction's can, the second pass is skipped entirely.
                    bool isSheetSelect = false;
                    SheetEditorBL seditor = new SheetEditorBL();
                    // Cache of sheet details, one per sheet name, so a sheet shared by several
                    // instructions is analysed only once.
                    List<SheetDetails> lSheetDetails = new List<SheetDetails>();
                    foreach (CustomFormulaInstruction item in CustomFormInstList)
                    {
                        string srcSheet = item.SrcCell.SheetName;
                        string destSheet = item.DestCell.SheetName;
                        if (wsName == null || wsName == destSheet)
                        {
                            try
                            {
                                // Indexing Sheets with an unknown name throws, and the empty catch
                                // absorbs it, so the flag is set only when both lookups succeed.
                                // The caching below still runs for the instruction either way.
                                Worksheet destration_ws = CommonData._WORKBOOK.Sheets[item.DestCell.SheetName] as Worksheet;
                                Worksheet sorce_ws = CommonData._WORKBOOK.Sheets[item.SrcCell.SheetName] as Worksheet;
                                isSheetSelect = true;
                            }
                            catch { }
                            if (lSheetDetails.Find(p => p.SheetName == srcSheet) == null)
                            {
                                SheetDetails sheetDeatils = seditor.GetSheetDetails(srcSheet, true, true);
                                lSheetDetails.Add(sheetDeatils);
                            }
                            if (lSheetDetails.Find(p => p.SheetName == destSheet) == null)
                            {
                                SheetDetails sheetDeatils = seditor.GetSheetDetails(destSheet, true, true);
                                lSheetDetails.Add(sheetDeatils);
                            }
                        }
                    }
                    if (isSheetSelect)
                    {
                        // Only the end dates are used below. A source column whose end date equals
                        // the current or previous period end is labelled Current Year or Previous
                        // Year; any other date is printed in the template's short date pattern.
                        DateTime currStartDate = GetPlaceholderValue.GlobalCurrentStartDate();
                        DateTime currEndDate = GetPlaceholderValue.GlobalCurrentEndDate();
                        DateTime preStartDate = GetPlaceholderValue.GlobalPreviousStartDate();
                        DateTime preEndDate = GetPlaceholderValue.GlobalPreviousEndDate();

                        foreach (CustomFormulaInstruction item in CustomFormInstList)
                        {
                            SheetDetails sosdDetails = null, sodsDetails = null;
                            Worksheet sos = null;
                            // Same filter as the first pass, so lSheetDetails already holds
                            // details for both sheets here.
                            if (wsName == null || wsName == item.DestCell.SheetName)
                            {
                                // Repeats the sheet lookup so an instruction with a missing sheet
                                // is skipped instead of failing later.
                                try
                                {
                                    Worksheet destration_ws = CommonData._WORKBOOK.Sheets[item.DestCell.SheetName] as Worksheet;
                                    Worksheet sorce_ws = CommonData._WORKBOOK.Sheets[item.SrcCell.SheetName] as Worksheet;
                                }
                                catch { continue; }
                                // Collects one context per column from every source layout that
                                // contains the source line item; destination columns are matched
                                // against this list.
                                List<UniqContext> lSourceUniqConsolidatedCtx = new List<UniqContext>();

                                sosdDetails = null;
                                sos = null;
                                try
                                {
                                    sos = CommonData._WORKBOOK.Sheets[item.SrcCell.SheetName] as Worksheet;
                                    // sosdDetails comes from the cache, looked up by the
                                    // worksheet's own Name.
                                    sosdDetails = lSheetDetails.Find(p => p.SheetName == sos.Name);
                                }
                                catch { }
                                if (sos == null) continue;
                                foreach (LayoutDetails layOut in sosdDetails.Layouts)
                                {
                                    int uehOrefRowNo = -1;
                                    // Column A of the table range holds an encoded element per
                                    // row, which PrimaryElement parses. Index i maps to sheet row
                                    // StartRow + i, so StartRow 10 and i 3 give row 13.
                                    List<string> lsRoleList = CommonData.GetListValues(sos.get_Range("A" + layOut.TablePlaceholder.StartRow, "A" + layOut.TablePlaceholder.EndRow), false);
                                    for (int i = 0; i < lsRoleList.Count; i++)
                                    {
                                        PrimaryElement pe = new PrimaryElement(lsRoleList[i]);
                                        // Rows whose label role contains the period-start word are
                                        // skipped, so the match lands on a row without that word
                                        // even when both rows share the href.
                                        if (pe.LabelRole.ToLower().Contains(CalculationSheetHelper.PeriodStartWord))
                                            continue;

                                        if (pe.ElHref == item.SrcCell.LineItem)
                                        {
                                            uehOrefRowNo = layOut.TablePlaceholder.StartRow + i;
                                            break;
                                        }
                                    }
                                    // A layout without the line item contributes no contexts.
                                    if (uehOrefRowNo == -1) continue;

                                    //Get 1 Placeholder
                                    Placeholder lp = layOut.Placeholders.Find(p => p.PlaceholderId == "#ENDT#");

                                    // Picks the first #DOM# row whose column-B text ends with the
                                    // consolidated dimension id; that row's cells later separate
                                    // group columns from company columns.
                                    Placeholder dmm = null;
                                    List<Placeholder> lDomPlaceholder = layOut.Placeholders.FindAll(p => p.PlaceholderId == "#DOM#");
                                    for (int i = 0; i < lDomPlaceholder.Count; i++)
                                    {
                                        if (Convert.ToString(sos.get_Range("B" + lDomPlaceholder[i].StartRow).Value2).EndsWith(TaxonomyLoader.InstanceContext.ConsolidatedDimensionId))
                                        { dmm = lDomPlaceholder[i]; break; }
                                    }

                                    // One context per table column, stepping from the numeric form
                                    // of StartCol to that of EndCol and turning each number back
                                    // into a column name with Chr.
                                    for (int iCol = layOut.TablePlaceholder.StartCol.Asc(); iCol <= layOut.TablePlaceholder.EndCol.Asc(); iCol++)
                                    {
                                        UniqContext uniqueCtx = new UniqContext();
                                        string colName = iCol.Chr();

                                        //Consolidated or Standalone
                                        if (CommonData._NatureofReport == "Consolidated")
                                        {
                                            // In a consolidated report, a column reading exactly
                                            // "Company" on the dimension row is standalone; every
                                            // other column, or every column when no such row
                                            // exists, is consolidated. In any other report nature
                                            // both flags stay as a new UniqContext leaves them,
                                            // and matching then rests on the end date.
                                            if (dmm != null)
                                            {
                                                if (Convert.ToString(sos.get_Range(colName + dmm.StartRow).Value2) == "Company")
                                                    uniqueCtx.isStandalone = true;
                                                else
                                                    uniqueCtx.isConsolidated = true;
                                            }
                                            else
                                                uniqueCtx.isConsolidated = true;
                                        }

                                        // The layout needs an #ENDT# placeholder. The cell on its
                                        // EndRow in this column is converted with the template's
                                        // date format, and a failure here ends the whole run
                                        // through the outer catch.
                                        uniqueCtx.EndDate = Convert.ToDateTime(sos.get_Range(colName + lp.EndRow).Value2, CommonData._Template_Dtfi);
                                        uniqueCtx.SheetName = sosdDetails.SheetName;
                                        uniqueCtx.RowNo = uehOrefRowNo;
                                        uniqueCtx.ColName = colName;
                                        lSourceUniqConsolidatedCtx.Add(uniqueCtx);
                                    }
                                }

                                sosdDetails = null;
                                sodsDetails = null;
                                // Per-instruction maps. dic_dommText maps a destination key to its
                                // concatenated source-text fragment. dic_destAddressCell lists
                                // remark cells as "Col:Row". dic_srcAddressCell maps each remark
                                // cell to the table's last column and the same row.
                                Dictionary<string, string> dic_dommText = new Dictionary<string, string>();
                                Dictionary<string, string> dic_destAddressCell = new Dictionary<string, string>();
                                Dictionary<string, string> dic_srcAddressCell = new Dictionary<string, string>();

                                sosdDetails = null;
                                sos = null;
                                try
                                {
                                    // The same variables are reused for the destination sheet;
                                    // sodsDetails comes from the cache.
                                    sos = CommonData._WORKBOOK.Sheets[item.DestCell.SheetName] as Worksheet;
                                    sodsDetails = lSheetDetails.Find(p => p.SheetName == sos.Name);
                                }
                                catch { }
                                if (sos == null) continue;

                                // Destination layouts are scanned the same way as the source ones,
                                // but for the destination line item.
                                foreach (LayoutDetails layOut in sodsDetails.Layouts)
                                {
                                    int uehOrefRowNo = -1;
                                    List<string> lsRoleList = CommonData.GetListValues(sos.get_Range("A" + layOut.TablePlaceholder.StartRow, "A" + layOut.TablePlaceholder.EndRow), false);
                                    for (int i = 0; i < lsRoleList.Count; i++)
                                    {
                                        PrimaryElement pe = new PrimaryElement(lsRoleList[i]);
                                        if (pe.LabelRole.ToLower().Contains(CalculationSheetHelper.PeriodStartWord))
                                            continue;

                                        if (pe.ElHref == item.DestCell.LineItem)
                                        {
                                            uehOrefRowNo = layOut.TablePlaceholder.StartRow + i;
                                            break;
                                        }
                                    }
                                    if (uehOrefRowNo == -1) continue;

                                    //Get 1 Placeholder
                                    Placeholder lp = layOut.Placeholders.Find(p => p.PlaceholderId == "#ENDT#");

                                    Placeholder dmm = null;
                                    List<Placeholder> lDomPlaceholder = layOut.Placeholders.FindAll(p => p.PlaceholderId == "#DOM#");
                                    for (int i = 0; i < lDomPlaceholder.Count; i++)
                                    {
                                        if (Convert.ToString(sos.get_Range("B" + lDomPlaceholder[i].StartRow).Value2).EndsWith(TaxonomyLoader.InstanceContext.ConsolidatedDimensionId))
                                        { dmm = lDomPlaceholder[i]; break; }
                                    }

                                    // Contexts of this destination layout only; each is matched
                                    // separately against all source contexts.
                                    List<UniqContext> lDestUniqConsolidatedCtx = new List<UniqContext>();
                                    List<int> lColList = new List<int>();
                                    // When the layout is customized both by company and by date,
                                    // only the last table column is a target; otherwise every
                                    // column is.
                                    if (Convert.ToBoolean(layOut.LytCustomization.LayoutByCompany) && Convert.ToBoolean(layOut.LytCustomization.LayoutByDate))
                                        lColList.Add(layOut.TablePlaceholder.EndCol.Asc());
                                    else
                                    {
                                        for (int iCol = layOut.TablePlaceholder.StartCol.Asc(); iCol <= layOut.TablePlaceholder.EndCol.Asc(); iCol++)
                                            lColList.Add(iCol);
                                    }

                                    foreach (int iCol in lColList)
                                    {
                                        UniqContext uniqueCtx = new UniqContext();
                                        string colName = iCol.Chr();

                                        //Consolidated or Standalone
                                        if (CommonData._NatureofReport == "Consolidated")
                                        {
                                            if (dmm != null)
                                            {
                                                if (Convert.ToString(sos.get_Range(colName + dmm.StartRow).Value2) == "Company")
                                                    uniqueCtx.isStandalone = true;
                                                else
                                                    uniqueCtx.isConsolidated = true;
                                            }
                                            else
                                                uniqueCtx.isConsolidated = true;
                                        }

                                        uniqueCtx.EndDate = Convert.ToDateTime(sos.get_Range(colName + lp.EndRow).Value2, CommonData._Template_Dtfi);
                                        uniqueCtx.SheetName = sodsDetails.SheetName;
                                        uniqueCtx.RowNo = uehOrefRowNo;
                                        uniqueCtx.ColName = colName;
                                        lDestUniqConsolidatedCtx.Add(uniqueCtx);
                                    }

                                    for (int idest = 0; idest < lDestUniqConsolidatedCtx.Count; idest++)
                                    {
                                        #region >> Formula for Dest

                                        UniqContext destUniqCtx = lDestUniqConsolidatedCtx[idest];
                                        // A source context matches when both flags and the end
                                        // date are equal. Find returns the first match, so across
                                        // several source layouts the earliest scanned wins.
                                        // Without a match no text is added, but the remark cell is
                                        // still recorded below.
                                        UniqContext srcUniqCtx = lSourceUniqConsolidatedCtx.Find(p => p.isConsolidated == destUniqCtx.isConsolidated && p.isStandalone == destUniqCtx.isStandalone && p.EndDate == destUniqCtx.EndDate);
                                        string combindCol;
                                        if (srcUniqCtx != null)
                                        {
                                            // Key choice: by default the destination cell's
                                            // "Col:Row", such as "E:14". With TextPos "Right" the
                                            // key is just the row, "14", so every matched column
                                            // of that row feeds one text.
                                            combindCol = destUniqCtx.ColName + ":" + destUniqCtx.RowNo;
                                            if (item.TextPos == "Right")
                                            {
                                                int rowOccur = destUniqCtx.RowNo;
                                                combindCol = rowOccur.ToString();
                                            }
                                            if (!dic_dommText.ContainsKey(combindCol))
                                                dic_dommText.Add(combindCol, string.Empty);

                                            // A later fragment is joined with the marker " (,) "
                                            // followed by a quote and &, which closes the previous
                                            // fragment's string literal before the next TEXT call.
                                            // The markers become commas and a final ", and " when
                                            // the formula is finished.
                                            if (!string.IsNullOrEmpty(dic_dommText[combindCol]))
                                                dic_dommText[combindCol] = dic_dommText[combindCol] + " (,) \"&";

                                            // Appends TEXT of the source cell with thousands
                                            // separators, plus a label. Source cell C20 on sheet S
                                            // with the current end date and group flag gives
                                            // Text('S'!C20,"#,##0")&" for Current Year (group).
                                            // The fragment ends inside an open string literal,
                                            // which the wrapping quote closes later.
                                            dic_dommText[combindCol] = dic_dommText[combindCol] +
                                                "Text('" + item.SrcCell.SheetName + "'!" + srcUniqCtx.ColName + srcUniqCtx.RowNo + ",\"#,##0\")&\" for " +
                                                (srcUniqCtx.EndDate == currEndDate ? "Current Year" : ((srcUniqCtx.EndDate == preEndDate ? "Previous Year" : srcUniqCtx.EndDate.ToString(CommonData._Template_Dtfi.ShortDatePattern)))) + " " +
                                                (srcUniqCtx.isConsolidated == true ? "(group)" : (srcUniqCtx.isStandalone == true ? "(company level)" : string.Empty));
                                        }

                                        //For Src Remarks
                                        string combindColRemark = (layOut.TablePlaceholder.EndCol.Asc() + 1).Chr() + ":" + destUniqCtx.RowNo;
                                        // The remark cell is the column just after the table's end
                                        // column, on the destination row: EndCol D and row 14 give
                                        // key "E:14", mapped to "D:14". It is recorded for every
                                        // destination context, matched or not.
                                        if (!dic_destAddressCell.ContainsKey(combindColRemark)) dic_destAddressCell.Add(combindColRemark, string.Empty);
                                        if (!dic_srcAddressCell.ContainsKey(combindColRemark)) dic_srcAddressCell.Add(combindColRemark, layOut.TablePlaceholder.EndCol + ":" + destUniqCtx.RowNo);
                                        #endregion
                                    }
                                }

                                //WriteInDestSheet
                                if (dic_destAddressCell.Count > 0)
                                {
                                    // The destination sheet is unlocked only while its cells are
                                    // written, then locked again after the loop.
                                    Startup.UnlockAllSheets(item.DestCell.SheetName);
                                    Worksheet destSheet = CommonData._WORKBOOK.Sheets[item.DestCell.SheetName] as Worksheet;
                                    // this list created to avoid the formula getting override by the unique context 
                                    // this is when the user updates the instruction text to start with right parameter
                                    List<int> lan = new List<int>();

                                    foreach (string key in dic_destAddressCell.Keys)
                                    {
                                        //'Pick the combined Row number from the Dict key
                                        string[] bgr = key.Split(new char[] { ':' });
                                        string cmprshCol = bgr[0];
                                        // Keys have the form "Col:Row", so bgr[0] is the remark
                                        // column and bgr[1] the row number.
                                        int rowOccur = Convert.ToInt32(bgr[1]);

                                        if (item.TextPos == "Right")
                                        {
                                            // With Right, each row is written once; a further key
                                            // on the same row is skipped.
                                            if (lan.Contains(rowOccur))
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                lan.Add(rowOccur);
                                            }

                                            //'Display Cell insted of Cell Value
                                            string formulaValue = string.Empty;
                                            // Without text for the row, formulaValue stays empty
                                            // and the remark cell is cleared.
                                            if (dic_dommText.ContainsKey(rowOccur.ToString()))
                                            {
                                                // [Dest-Cell] becomes the end column's letter,
                                                // computed in Excel: ADDRESS(14,COLUMN(D14)) yields
                                                // "$D$14" and MID(...,2,1) takes "D", a single
                                                // character. [Src-Val] becomes a closing quote and &
                                                // followed by the fragment chain.
                                                formulaValue = item.TextValue
                                                    .Replace("[Dest-Cell]", "\"&MID(ADDRESS(" + rowOccur + ",COLUMN(" + dic_srcAddressCell[key].Replace(":", "") + ")),2,1)&\"")
                                                     .Replace("[Src-Val]", "\"&" + dic_dommText[rowOccur.ToString()]);

                                                // Wrapping in =" and " makes the text a formula. The
                                                // template "See [Src-Val]." becomes ="See
                                                // "&Text(...)&" for Current Year (group).".
                                                formulaValue = "=\"" + formulaValue + "\"";

                                                //adding and before last run of concatinate
                                                int cat = formulaValue.LastIndexOf(" (,) ");
                                                // With two or more fragments, the last marker
                                                // becomes ", and " and the others ", ", so three
                                                // values read "A, B, and C". A single fragment has
                                                // no marker, and LastIndexOf returns -1.
                                                if (cat > 0)
                                                {
                                                    formulaValue = formulaValue.Remove(cat, 5).Insert(cat, ", and ");
                                                    formulaValue = formulaValue.Replace(" (,) ", ", ");
                                                }
                                            }

                                            // Writes to the remark column on the line item's row.
                                            // The cell is wrapped and left/top aligned with colour
                                            // index 53, and the whole column is widened to 60.
                                            Range xlorange = (Range)destSheet.get_Range(cmprshCol + rowOccur);
                                            xlorange.Value2 = formulaValue;
                                            xlorange.Font.ColorIndex = 53;
                                            xlorange.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                            xlorange.VerticalAlignment = XlVAlign.xlVAlignTop;
                                            xlorange.EntireColumn.ColumnWidth = 60;
                                            xlorange.WrapText = true;
                                        }
                                        else
                                        {
                                            // Default position: text is found only when the
                                            // matched destination column was the table's end
                                            // column, because srcKey is "EndCol:Row" while text
                                            // keys use the matched destination's "Col:Row".
                                            string formulaValue = string.Empty;
                                            string srcKey = dic_srcAddressCell[key];
                                            if (dic_dommText.ContainsKey(srcKey))
                                            {
                                                formulaValue = item.TextValue
                                                    .Replace("[Dest-Cell]", "\"&MID(ADDRESS(" + rowOccur + ",COLUMN(" + srcKey.Replace(":", "") + ")),2,1)&\"")
                                                     .Replace("[Src-Val]", "\"&" + dic_dommText[srcKey]);

                                                formulaValue = "=\"" + formulaValue + "\"";
                                            }
                                            //Remark dest will be below table
                                            rowOccur = rowOccur + 4;

                                            // Written in the remark column four rows below the
                                            // line item, so row 14 writes to row 18; an empty
                                            // formulaValue clears that cell.
                                            Range xlorange = (Range)destSheet.get_Range(cmprshCol + rowOccur);
                                            xlorange.Value2 = formulaValue;
                                        }
                                    }
                                    // Relocks only the destination sheet that was unlocked above,
                                    // after all of this instruction's remark cells are written.
                                    Startup.LockAllSheets(item.DestCell.SheetName);
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    ApplicationLog.WriteLog(exc);
                }
            }
        }

        #endregion

    }
}
