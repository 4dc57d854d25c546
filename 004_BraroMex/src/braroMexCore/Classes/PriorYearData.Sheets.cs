/*
 * Imports prior-year XBRL facts into the workbook's template sheets and adds the dates each layout
 * needs. CallPopulateImportedData walks the requested sheets and adds layout dates through
 * AddNeededDatesInSheet. It then reads each layout's primary line items and keeps the instance
 * facts whose context period and dimension members agree with a layout cell, writing them through
 * SetElementValues. It shares partial-class fields such as shtBl, lytBl, calcHelp, txm, insData
 * and ColRowRangeNames. A second pass re-applies instructions, resizes table placeholders and
 * relocks every listed sheet, and the method returns the names of the sheets whose import threw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Tools.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using TaxonomyLoader;
using System.Reflection;
using System.Windows.Forms;
using braroMex.braroMexCore.UI.Forms;
using braroMex.IXVIVEL.Utility;
using System.Data;
using System.Configuration;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    internal partial class PriorYearData
    {

        /// <summary>
        /// Returns the sheets whose import threw. Each failure overwrites expection, so only the
        /// last exception survives. Every name in allSheets still goes through the second pass at
        /// the end, including sheets the filters skipped.
        /// </summary>
        private List<string> CallPopulateImportedData(List<string> allSheets, ImportPriorYearArgs args, ref Exception expection)
        {
            // May be null; every progress update below checks for that first.
            var progBar1 = ProgressForm.ActiveInstance();


            List<string> ErrorSheets = new List<string>();
            // A single TemplateDateInfo is shared by all sheets passed to AddNeededDatesInSheet.
            TemplateDateInfo dateInfo = new TemplateDateInfo();
            // The global period, unit and scale are read once and reused for every
            // LayoutData.GetLayoutData call.
            DateTime startDate = GetPlaceholderValue.GlobalCurrentStartDate();
            DateTime endDate = GetPlaceholderValue.GlobalCurrentEndDate();
            string unit = GetPlaceholderValue.GlobalUnit();
            string scale = GetPlaceholderValue.GlobalScale();
            List<string> typedAxisDefaultLinItmIds = new List<string>();
            // Reduced to element IDs so they can be compared with primary hrefs, which are reduced
            // the same way further down.
            foreach (string tadlihref in TypedAxisDefaultLinItmHrefs)
            {
                typedAxisDefaultLinItmIds.Add(tadlihref.ElementId());
            }

            ImportExtensionPresentation pre = new ImportExtensionPresentation();
            foreach (string arr in allSheets)
            {
                try
                {
                    // If the lookup does not yield a worksheet, the ws.Name access below throws,
                    // and the catch records the sheet in ErrorSheets.
                    Excel.Worksheet ws = CommonData._WORKBOOK.Worksheets[arr] as Excel.Worksheet;

                    // The locked-sheet list is checked against the upper-cased sheet name.
                    if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper()))
                        continue;

                    if (ActionToolMenu.CheckAtleastOneLayoutIsHidden(ws))
                        continue;
                    // Unless everything is imported, only sheets named exactly in sheetsForData
                    // are processed.
                    if (!args.flagImportAll)
                        if (!args.sheetsForData.Contains(ws.Name))
                            continue;

                    if (progBar1 != null)
                        progBar1.SetActionName("Importing XBRL Data for " + ws.Name);

                    // Rebuilt for each sheet, so the map only holds names defined on the current
                    // sheet.
                    if (EditXbrlData.FromToolboxPriorYear)
                    {
                        ColRowRangeNames = new Dictionary<string, string>();
                        foreach (Excel.Name name in ws.Names)
                        {
                            if (name != null)
                            {
                                try
                                {
                                    // The key is the column's Chr() text followed by the row
                                    // number, and the value is the text after '!'. A name with no
                                    // '!', a duplicate cell, or any other name that throws is
                                    // silently skipped, so the first name seen for a cell wins.
                                    ColRowRangeNames.Add(name.RefersToRange.Column.Chr() + "" + name.RefersToRange.Row, name.Name.Split('!')[1]);
                                }
                                catch
                                {

                                }
                            }
                        }
                    }

                    // Unlocked here before writing; the second pass relocks it.
                    Startup.UnlockAllSheets(ws.Name);

                    // Dates are added before the sheet details and cell data below are read.
                    AddNeededDatesInSheet(ws, dateInfo);

                    SheetDetails sDt = shtBl.GetSheetDetails(ws.Name, true, true);

                    // Multiplier parts are grouped by layout index; their hrefs are rewritten in
                    // place as element IDs.
                    Dictionary<int, List<CalculationPart>> multiplierDic = calcHelp.GetMultiplierForLayout(ws);

                    foreach (int layout in multiplierDic.Keys)
                    {
                        for (int i = 0; i < multiplierDic[layout].Count; i++)
                        {
                            multiplierDic[layout][i].ElHref = multiplierDic[layout][i].ElHref.ElementId(); ;
                        }
                    }

                    List<LayoutDetails> lDt = sDt.Layouts;

                    for (int j = 0; j < lDt.Count; j++)
                    {
                        LayoutDetails layout = lDt[j];

                        // Tuple layouts are filled by FillTupleInstance and skip the fact matching
                        // entirely.
                        if (layout.isTupleLayout())
                        {
                            FillTupleInstance(ws, layout);
                            continue;
                        }


                        // Left empty when no multiplier entry exists for this layout index; the
                        // loop amounts to a key lookup.
                        List<CalculationPart> cp = new List<CalculationPart>();
                        foreach (int i in multiplierDic.Keys)
                        {
                            if (i == layout.LayoutIndex)
                            {
                                cp = multiplierDic[layout.LayoutIndex];
                                break;
                            }
                        }

                        var plh_PRIM = layout.GetPrecedencePlaceholder("#PRIM#");

                        List<PrimaryElement> priMaryElements = new List<PrimaryElement>();
                        List<string> templist = new List<string>();

                        bool isHorizontal = true;

                        // Vertical primaries are listed down the left primary column across the
                        // table rows. Horizontal ones run along the top primary row across the
                        // table columns, and the flag passed to GetListValues follows that choice.
                        if (layout.IsPlaceholderVertical(plh_PRIM))
                        {
                            isHorizontal = false;
                        }

                        if (!isHorizontal)
                        {
                            // For example, left primary column B with table rows 10 to 40 reads
                            // the range B10:B40.
                            Range rng = ws.get_Range(layout.GetLeftPrimaryCol() + "" + layout.TablePlaceholder.StartRow,
                                                   layout.GetLeftPrimaryCol() + "" + layout.TablePlaceholder.EndRow);

                            templist = CommonData.GetListValues(rng, false);
                        }
                        else
                        {
                            Range rng = ws.get_Range(layout.TablePlaceholder.StartCol + "" + layout.GetTopPrimaryRow(),
                                                  layout.TablePlaceholder.EndCol + "" + layout.GetTopPrimaryRow());
                            templist = CommonData.GetListValues(rng, true);
                        }

                        for (int i = 0; i < templist.Count; i++)
                        {
                            string temp = templist[i];
                            PrimaryElement pri = new PrimaryElement();

                            // Each cell's text is turned into href, label and role by
                            // SetElHrfLabRol.
                            pri.SetElHrfLabRol(temp);
                            priMaryElements.Add(pri);
                        }

                        // Axes whose XSD element carries a TypedDomainRef are kept apart as typed
                        // axes.
                        List<string> AxisHrf = GetAxis(ws, layout, false);
                        List<string> AxisHrfForTyped = new List<string>();
                        foreach (string hs in AxisHrf)
                        {
                            XsdElement xd = txm.GetXsdElementById(hs);

                            if (xd.TypedDomainRef != null)
                            {
                                AxisHrfForTyped.Add(hs);
                            }
                        }

                        //Get matching element
                        List<InstanceElement> instaCol = new List<InstanceElement>();
                        foreach (PrimaryElement el in priMaryElements)
                        {
                            List<InstanceElement> matchingInstanceElements = new List<InstanceElement>();
                            bool flagTypedDefaultLinItm = IsTypedDefaultLineItem(TypedAxisDefaultLinItmHrefs, el.ElHref);
                            // Only primaries with matching facts contribute; the typed-default
                            // flag is handed to GetMatchedEles.
                            if (GetMatchedEles(el.ElHref.ElementId(), AxisHrf, matchingInstanceElements, flagTypedDefaultLinItm))
                            {
                                instaCol.AddRange(matchingInstanceElements);
                            }
                        }

                        // A layout with no matching facts is skipped before its cell data is
                        // built.
                        if (instaCol.Count == 0)
                        {
                            continue;
                        }
                        // Get layout informtion with domain member
                        List<ErrorsToDisplay> errorMsgs = null;
                        // The date format comes from the application's dateFormat setting.
                        List<LayoutCellProperties> lytDataCell = LayoutData.GetLayoutData(ws, layout, startDate, endDate, unit,
                            scale, TypedAxisDefaultLinItmHrefs, ref errorMsgs, ConfigurationManager.AppSettings["dateFormat"]);

                        foreach (LayoutCellProperties lytData in lytDataCell)
                        {
                            // Every href in the cell data is reduced to an element ID so it
                            // compares directly with fact IDs and context member IDs.
                            lytData.PrimaryElement.ElHref = lytData.PrimaryElement.ElHref.ElementId();
                            for (int h = 0; h < lytData.DimensionHrefs.Count; h++)
                            {
                                lytData.DimensionHrefs[h] = lytData.DimensionHrefs[h].ElementId();
                            }

                            for (int m = 0; m < lytData.DomainElements.Count; m++)
                            {
                                lytData.DomainElements[m].DimHref = lytData.DomainElements[m].DimHref.ElementId();
                                lytData.DomainElements[m].DomHref = lytData.DomainElements[m].DomHref.ElementId();
                            }

                            for (int m = 0; m < lytData.TypedDomainElements.Count; m++)
                            {
                                lytData.TypedDomainElements[m].DimHref = lytData.TypedDomainElements[m].DimHref.ElementId();
                            }
                        }

                        // Every fact is tried against every cell with the same primary element, so
                        // one fact can be written to several cells.
                        foreach (InstanceElement ins in instaCol)
                        {
                            foreach (LayoutCellProperties lytData in lytDataCell)
                            {
                                if (lytData.PrimaryElement.ElHref != ins.ElementId)
                                    continue;

                                InstanceContext ctx = GetInstanceContext(insData, ins.contextRef);
                                bool isValidContext = false;
                                // An instant fact only has to match the cell's end date; a
                                // duration fact must match both the start and the end date
                                // exactly.
                                if (ctx.IsInstant)
                                {
                                    //If Document End Date date is good
                                    if (ctx.InstanceDate == lytData.EndDate)
                                    {
                                        isValidContext = true;
                                    }
                                }
                                else
                                {
                                    //If Start and end date matches
                                    if (ctx.PeriodStartDate == lytData.StartDate && ctx.PeriodEndDate == lytData.EndDate)
                                    {
                                        isValidContext = true;
                                    }
                                }

                                if (!isValidContext)
                                    continue;

                                // The dimensional check has two steps: every cell member must be
                                // found in the context, and every context member must be claimed.
                                bool isValidDomOrder = true;

                                // Explicit and typed domain members of the cell are checked
                                // together.
                                List<DomainElement> link_PossibleDomEleAssgndToCurntLitm = new List<DomainElement>();
                                link_PossibleDomEleAssgndToCurntLitm.AddRange(lytData.DomainElements);
                                link_PossibleDomEleAssgndToCurntLitm.AddRange(lytData.TypedDomainElements);

                                bool temp_curntLinItmIsTypedDefaultLinItm = IsTypedDefaultLineItem(typedAxisDefaultLinItmIds, lytData.PrimaryElement.ElHref);

                                // One flag per context member, marking the ones a cell member has
                                // claimed.
                                bool[] isLinkDomEleAssgndToCntxtDomEle = new bool[ctx.explicitMembers.Count];
                                for (int k = 0; k < isLinkDomEleAssgndToCntxtDomEle.Length; k++)
                                {
                                    isLinkDomEleAssgndToCntxtDomEle[k] = false;
                                }

                                foreach (DomainElement link_DomEle in link_PossibleDomEleAssgndToCurntLitm)
                                {
                                    //Need this line since Restated Context is not used while creating workbook, but used in Taxonomy
                                    if (link_DomEle.DimHref == CommonData._APPCONFIG.RestatedDimDom.Split(':')[1])
                                        continue;
                                    //The group columns' member takes the figures reported without a member of the consolidation axis
                                    if (GroupCompanyEditor.GetGroupDomainString().EndsWith("#" + link_DomEle.DomHref) && !ctx.explicitMembers.Exists(x => x.DimensionId == link_DomEle.DimHref))
                                        continue;
                                    //Now check for match
                                    bool thisLinkDomEleIsTypedByDom = AxisHrfForTyped.Contains(link_DomEle.DimHref);

                                    // On a typed axis, a typed default line item needs no context
                                    // member for the Total member.
                                    if (thisLinkDomEleIsTypedByDom)
                                    {
                                        if (temp_curntLinItmIsTypedDefaultLinItm && link_DomEle.DomHref == "Total")
                                        {
                                            continue;
                                        }
                                    }

                                    bool domain_R_Assigned = false;
                                    // Only the first context member on the same dimension is
                                    // compared, since the break after the inner check ends the
                                    // scan even when its value differs. Typed axes compare
                                    // TypedDomian; other axes compare DomainId.
                                    for (int m = 0; m < ctx.explicitMembers.Count; m++)
                                    {
                                        if (ctx.explicitMembers[m].DimensionId == link_DomEle.DimHref)
                                        {
                                            if (thisLinkDomEleIsTypedByDom)
                                            {
                                                if (ctx.explicitMembers[m].TypedDomian == link_DomEle.DomHref)
                                                {
                                                    domain_R_Assigned = true;
                                                    isLinkDomEleAssgndToCntxtDomEle[m] = true;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                if (ctx.explicitMembers[m].DomainId == link_DomEle.DomHref)
                                                {
                                                    domain_R_Assigned = true;
                                                    isLinkDomEleAssgndToCntxtDomEle[m] = true;
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    // A cell member with no matching context member rejects this
                                    // fact-cell pair.
                                    if (!domain_R_Assigned)
                                    {
                                        isValidDomOrder = false;
                                        break;
                                    }
                                }
                                //check done with all the dom which are assigned to the line item


                                //Check if other are in order
                                for (int m = 0; m < isLinkDomEleAssgndToCntxtDomEle.Length; m++)
                                {
                                    // Any context member left unclaimed rejects the fact unless it
                                    // is on the restated dimension. For example, a context with
                                    // two members matched against a cell with one member is
                                    // rejected when the leftover member is not restated.
                                    if (!isLinkDomEleAssgndToCntxtDomEle[m] && ctx.explicitMembers[m].DimensionId != CommonData._APPCONFIG.RestatedDimDom.Split(':')[1])
                                    {
                                        isValidDomOrder = false;
                                        break;
                                    }
                                }


                                if (!isValidDomOrder)
                                    continue;


                                // Writes the fact into the cell, using the layout's multiplier
                                // parts.
                                SetElementValues(ws, layout, ins, cp, lytData);
                            }
                        }
                    }

                    // When not importing everything, labels are set only on sheets listed in
                    // sheetsForCompanyLabel, and never on FilingInformation.
                    if (!args.flagImportAll)
                    {
                        if (args.sheetsForCompanyLabel.Contains(ws.Name) && ws.Name != "FilingInformation")
                        {
                            SetElementUserLabelAndSerialNo(ws, args);
                        }
                    }
                    else
                    {
                        SetElementUserLabelAndSerialNo(ws, args);
                    }
                    // Drops the COM reference before the collection below.
                    ws = null;
                }
                catch (Exception ex)
                {
                    // The sheet is recorded as failed and processing moves on to the next sheet.
                    expection = ex;
                    ErrorSheets.Add(arr);
                    CommonData.GcCollect();
                }
                CommonData.GcCollect();

                if (progBar1 != null)
                {

                    // With 25 worksheets each step adds 100 / 20 = 5 points to the current
                    // percentage. Sheets left through continue never reach this code, so they add
                    // nothing.
                    double per = 100.0D / (CommonData._WORKBOOK.Worksheets.Count - 5);
                    per = per + progBar1._bgWorker.GetExactPercentage();

                    progBar1._bgWorker.ReportProgress(per);
                }
            }


            // Runs for every listed sheet, whether or not it was imported above.
            foreach (string sheet in allSheets)
            {
                Startup.UnlockAllSheets(sheet);
                try
                {
                    Excel.Worksheet ws = CommonData._WORKBOOK.Sheets[sheet] as Excel.Worksheet;
                    // Selects the sheet before its instructions are applied.
                    ws.Select(Missing.Value);

                    SheetEditorBL shBL = new SheetEditorBL();

                    SheetDetails shtDt = shBL.GetSheetDetails(sheet, true, true);
                    Instructions ins = new Instructions();
                    // The sheet details are re-read after the import so the instructions and
                    // resize reflect the written data.
                    ins.SetInstruction(ws, shtDt);

                    CommonData.ResizeTablePlaceholdersWithLinkDataInstructions(shtDt, ws);
                }
                catch (Exception ex)
                {
                    // Failures here are only logged and are not added to ErrorSheets; the sheet is
                    // still locked afterwards.
                    ApplicationLog.WriteLog(ex);
                }
                Startup.LockAllSheets(sheet);
            }
            CommonData.GcCollect();

            return ErrorSheets;
        }

        /// <summary>
        /// Adds each root layout's dates. A layout with matching custom ELR properties goes through
        /// AddGroupCompanyDates; any other layout goes through AddNeededDatesInLayout.
        /// </summary>
        private void AddNeededDatesInSheet(Excel.Worksheet ws, TemplateDateInfo dateInfo)
        {
            SheetDetails sdt = shtBl.GetSheetDetails(ws.Name, false, false);

            // A sheet without an extended link gets no dates.
            if (!String.IsNullOrEmpty(sdt.ExtendedLink))
            {
                List<LayoutDetails> lyDtCol = lytBl.GetRootLayoutDetail(ws, true);
                // Root layouts are handled in the reverse of the order GetRootLayoutDetail
                // returns.
                lyDtCol.Reverse();

                foreach (LayoutDetails lyt in lyDtCol)
                {
                    LayoutCustomProperties lytCp = null;
                    if (GenDataInstance.lytElrProperties != null)
                    {
                        string Elr = sdt.ExtendedLink.ElrPart();

                        List<string> allElrForSheet = new List<string>();

                        // Only the first alternate group containing this ELR is used; its other
                        // ELRs are accepted as equivalents.
                        foreach (SheetAlternate shtAlt in CommonData._ShtAlts)
                        {
                            if (shtAlt.AlternateSheets.Contains(Elr))
                            {
                                foreach (string item in shtAlt.AlternateSheets)
                                {
                                    if (item != Elr)
                                    {
                                        allElrForSheet.Add(item);
                                    }
                                }
                                break;
                            }
                        }

                        foreach (LayoutCustomPropertiesElr elrPro in GenDataInstance.lytElrProperties)
                        {
                            // An entry qualifies when its ELR or an alternate matches and it has
                            // exactly as many layout property sets as there are root layouts. The
                            // first qualifying entry ends the search, even if none of its sets has
                            // this layout's index, in which case lytCp stays null.
                            if ((Elr == elrPro.ElrPart || allElrForSheet.Contains(elrPro.ElrPart)) && lyDtCol.Count == elrPro.layoutCustomProperties.Count)
                            {
                                foreach (LayoutCustomProperties lPro in elrPro.layoutCustomProperties)
                                {
                                    if (lPro.lytIndex == lyt.LayoutIndex)
                                    {
                                        lytCp = lPro;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    // A layout with no matching custom properties falls back to the plain date
                    // handling using the sheet's extended link.
                    if (lytCp != null)
                    {
                        AddGroupCompanyDates(lytCp, ws, lyt, sdt);
                    }
                    else
                    {
                        AddNeededDatesInLayout(ws, lyt, dateInfo, sdt.ExtendedLink);
                    }
                }
            }
        }
    }
}
