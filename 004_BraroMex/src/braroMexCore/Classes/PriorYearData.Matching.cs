namespace braroMex.braroMexCore.Classes
{
    #region References

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Text.RegularExpressions;
    using System.Windows;

    using Microsoft.Office.Tools.Excel;
    using Excel = Microsoft.Office.Interop.Excel;
    using TaxonomyLoader;
    using System.Windows.Forms;
    using braroMex.braroMexCore;
    using System.Xml.Linq;
    using braroMex.braroMexCore.Classes;

    #endregion


    internal partial class PriorYearData
    {

        #region Private Methods

        /// <summary>
        /// To get and add missing domain combinations
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="lyt"></param>
        /// <param name="mtchEles"></param>
        /// <param name="axisWithHyc"></param>
        /// <param name="exLink"></param>
        private void AddNeededDomComb(Excel.Worksheet ws, ref LayoutDetails lyt, List<InstanceElement> mtchEles, List<string> axisWithHyc, string exLink, ref List<LayoutDetails> lytDet )
        {
            // Unlock worksheet
            Startup.UnlockAllSheets(ws.Name);
            // To keep new list of domain combinations
            List<string> newDomCom = new List<string>();

            // To iterate through each matching elements
            foreach (InstanceElement insEle in mtchEles)
            {
                // To get corresponding instance context
                InstanceContext insCntx = insData.insCtxs.Find(x => x.Id == insEle.contextRef);
                // To check whether explict members is null or not
                if (insCntx.explicitMembers == null)
                {
                    // Creating instance of explicit member
                    insCntx.explicitMembers = new List<ExplicitMember>();
                }
                // To check explicit member is not null
                if (insCntx.explicitMembers != null)
                {
                    // Variable to store domain combination
                    string domCom = string.Empty;
                    // To iterate through each domain
                    foreach (string axis in axisWithHyc)
                    {
                        // To get corresponding explict member
                        ExplicitMember expMem = insCntx.explicitMembers.Find(x => x.DimensionId == axis.Substring(axis.LastIndexOf('#') + 1));
                        // To check whether explict member is null or not
                        if (expMem != null)
                        {
                            // To check whether explict member's domain is not an empty string
                            if (expMem.DomainHref != null && expMem.DomainHref != string.Empty)
                            {
                                // A typed dimension adds "0", as a missing member does, so facts
                                // that differ only in their typed value fall into one combination.
                                if (TypedMembers.IsDimensionTyped(expMem.DimensionHref))
                                {
                                    domCom += "0" + DomainElement.S_DimCom;

                                }
                                else
                                {
                                    // To add domain to domain combination
                                    domCom += axis + DomainElement.S_HycDimDom + expMem.DomainHref + DomainElement.S_DimCom;
                                }

                            }
                        }
                        else
                        {
                            // An axis the context does not carry adds "0", the total position.
                            // Example with two layout axes, member m on the first and nothing on
                            // the second: axis1 + S_HycDimDom + m + S_DimCom + "0".
                            domCom += "0" + DomainElement.S_DimCom;
                        }
                    }
                    // To trim last charactor from domain combination
                    domCom = domCom.TrimEnd(DomainElement.S_DimCom.ToCharArray());
                    // To check wohether domain combination is not null or not
                    if (!string.IsNullOrEmpty(domCom))
                    {
                        // To add domain combination into list
                        newDomCom.Add(domCom);
                    }
                }
            }
            // To eliminate any duplicate domain combinations
            newDomCom = newDomCom.Distinct().ToList();
            // To keep list od column info
            List<ColumnInfo> colInfos = new List<ColumnInfo>();
            // To keep existing domain combinations
            List<string> dimCom = new List<string>();
            // To keep existing domains
            Dictionary<string, List<string>> exDomains = new Dictionary<string, List<string>>();
            // To get primary placeholder
            Placeholder primPH = lyt.Placeholders.Find(x => x.PlaceholderId == "#PRIM#");
            // To check primary placeholder is not null
            if (primPH != null)
            {
                // Without a "#PRIM#" placeholder nothing is added.
                DimDomBL ddBl = new DimDomBL();
                // To check whether placeholder is horizontal or vertical
                if (lyt.IsPlaceholderHorizontal(primPH))
                {
                    // To get existing layout domain combinations
                    ddBl.GetExistingLytDomComb(ws, lyt, colInfos, dimCom, exDomains, true);
                }
                else
                {
                    // To get existing layout domain combinations
                    ddBl.GetExistingLytDomComb(ws, lyt, colInfos, dimCom, exDomains, false);
                }

                // To remove matching domain combination from add needed list
                // To iterate through each existing domain combination
                for (int i = 0; i < newDomCom.Count; i++)
                {
                    string newDCom = newDomCom[i];
                    // Combinations the layout already shows are dropped. i is stepped back so the
                    // item that moves into slot i is not skipped.
                    if (dimCom.Contains(newDCom))
                    {
                        // To remove from add needed list
                        newDomCom.Remove(newDCom);
                        // To decrement index by one
                        i--;
                    }
                }
                // To check if add needed structure count is greater than zero
                if (newDomCom.Count > 0)
                {
                    // Each new combination is inserted at the front of dimCom, and its labels at
                    // the front of each axis list of exDomains. This keeps index k of every list
                    // describing dimCom[k].
                    for (int i = 0; i < newDomCom.Count; i++)
                    {
                        // To get domain list for domain combination
                        List<string> dom = Regex.Split(newDomCom[i], DomainElement.S_DimCom).ToList();

                        // To iterate through each domain
                        for (int d = 0; d < dom.Count; d++)
                        {
                            string domEle = dom[d];
                            // Position d of a combination belongs to the d-th axis of exDomains in
                            // its enumeration order. A combination with more positions than
                            // exDomains has axes makes ElementAt throw.
                            var indexDom = d;
                            // A "0" position is labelled "Total".
                            string domHref = "Total";
                            // To check wheter domain element contains S_HycDimDom
                            if (domEle.Contains(DomainElement.S_HycDimDom))
                            {
                                // To get domain href
                                domHref = domEle.Substring(domEle.LastIndexOf(DomainElement.S_HycDimDom) + DomainElement.S_HycDimDom.Length);
                                string dynrow = string.Empty;
                                // Getting presentation arc from presentation link
                                PresentationArc prsArc = txm.GetPresentationArcsForDomainHref(exLink, lyt.LayoutHycHref, domHref);

                                if (prsArc != null)
                                {
                                    dynrow = txm.GetLabelValue(domHref, prsArc.PreferredLabel);
                                }
                                else
                                {
                                    dynrow = txm.GetLabelValue(domHref, "http://www.xbrl.org/2003/role/label");
                                }
                                domHref = dynrow;

                            }

                            // kvp.Value is the list object held in exDomains, so the insert
                            // changes exDomains itself.
                            var kvp = exDomains.ElementAt(indexDom);
                            kvp.Value.Insert(0, domHref);
                        }

                        // To add to final needed list
                        dimCom.Insert(0, newDomCom[i]);
                    }
                    // Empty labels become "Total", including those of combinations that already
                    // existed.
                    foreach (var domEle in exDomains)
                    {
                        for (int i = 0; i < domEle.Value.Count; i++)
                        {

                            if (string.IsNullOrEmpty(domEle.Value[i]))
                            {
                                domEle.Value[i] = "Total";
                            }
                        }
                    }
                    // The combinations are reordered only when an extension presentation is loaded
                    // and holds a link for the sheet's extended link role. Otherwise they are
                    // written in the order built above.
                    if (ImportExtensionPresentation.IsPresentationLoaded())
                    {
                        ImportExtensionPresentation impPre = new ImportExtensionPresentation();

                        SheetDetails sd = new SheetDetails(ws.Name);
                        PresentationLink preRootLink = impPre.GetPresentationLinkForELR(sd.ExtendedLink);
                        if (preRootLink != null)
                        {
                            List<string> domCombinations = new List<string>();
                            Dictionary<string, List<string>> dimDom = new Dictionary<string, List<string>>();
                            Dictionary<string, string> domainAndLabels = new Dictionary<string, string>();
                            Dictionary<string, List<string>> domCombinationsWithLabel = new Dictionary<string, List<string>>();

                            // One list is made per axis, in exDomains' key order, so
                            // ElementAt(domIdx) below reaches the same axis in
                            // domCombinationsWithLabel.
                            foreach (var dim in exDomains.Keys)
                            {
                                dimDom.Add(dim, new List<string>());
                                domCombinationsWithLabel.Add(dim, new List<string>());
                            }

                            // This is set when a combination has a position with no domain href (a
                            // total). The all-total combination is then added back at the end.
                            bool isForTotal = false;
                            for (int i = 0; i < dimCom.Count; i++)
                            {
                                List<DomainElement> domainHrefs = new List<DomainElement>();
                                domainHrefs = DomainElement.GetDomainList(dimCom[i]);
                                if (domainHrefs != null && domainHrefs.Count > 0)
                                {
                                    foreach (DomainElement domEle in domainHrefs)
                                    {
                                        if (domEle.DomHref != null)
                                        {
                                            // Each domain's label is looked up only once.
                                            if (!domainAndLabels.Keys.Contains(domEle.DomHref))
                                            {
                                                string dynrow = string.Empty;
                                                // Getting presentation arc from presentation link
                                                PresentationArc prsArc = txm.GetPresentationArcsForDomainHref(exLink, lyt.LayoutHycHref, domEle.DomHref);

                                                if (prsArc != null)
                                                {
                                                    dynrow = txm.GetLabelValue(domEle.DomHref, prsArc.PreferredLabel);
                                                }
                                                else
                                                {
                                                    dynrow = txm.GetLabelValue(domEle.DomHref, "http://www.xbrl.org/2003/role/label");
                                                }
                                                string lbl = dynrow;
                                                domainAndLabels.Add(domEle.DomHref, lbl);
                                            }
                                            // DimHref must equal one of the exDomains keys, or the
                                            // lookup throws.
                                            dimDom[domEle.DimHref].Insert(0, domEle.DomHref);
                                        }
                                        else
                                        {
                                            isForTotal = true;
                                        }

                                    }
                                }
                            }

                            if (dimDom != null && dimDom.Count > 0)
                            {
                                // The retained view's order is used when order retention is on and
                                // the retained view has hypercube details and this extended link.
                                // Otherwise the hypercube order of the extension presentation is
                                // used.
                                if (braroMex.IXVIVEL.Classes.DataStructure.IsRetainOrder && braroMex.IXVIVEL.Utility.ActionRetainViewOnImport.GetInstance().IsExtendedLinkExist(sd.ExtendedLink) && braroMex.IXVIVEL.Utility.ActionRetainViewOnImport.GetInstance().RetainViewImportObj != null && braroMex.IXVIVEL.Utility.ActionRetainViewOnImport.GetInstance().RetainViewImportObj.HypercubeDetails != null && braroMex.IXVIVEL.Utility.ActionRetainViewOnImport.GetInstance().RetainViewImportObj.HypercubeDetails.Count > 0)
                                {
                                    GenerateSheet genSht = new GenerateSheet();
                                    dimDom = genSht.ReturnLayoutPropertyDimDom(dimDom, braroMex.IXVIVEL.Utility.ActionRetainViewOnImport.GetInstance().RetainViewImportObj, lyt.LayoutHycHref.ElementId(), sd.ExtendedLink);
                                }
                                else
                                {
                                    Dictionary<string, List<string>> flatHypCube = impPre.GetFlatExtHypercubeElements(preRootLink, lyt.LayoutHycHref);
                                    if (flatHypCube != null && flatHypCube.Count > 0)
                                    {
                                        impPre.GetReoderedDomainList(ref dimDom, flatHypCube, true);
                                    }
                                }
                            }

                            List<string> stillNewDom = new List<string>();

                            GenerateSheet genSht1 = new GenerateSheet();
                            Dictionary<string, List<string>> newDomCombWithLabel = new Dictionary<string, List<string>>();

                            // stillNewDom receives the combinations built from dimDom, in the new
                            // order.
                            genSht1.CreateDomainCombinations(lyt.LayoutHycHref, dimDom, domainAndLabels, dimDom.Keys.ToList(), ref stillNewDom, ref newDomCombWithLabel, false, false);
                            if (stillNewDom != null && stillNewDom.Count > 0)
                            {
                                foreach (var pde in stillNewDom)
                                {
                                    // Only generated combinations already in dimCom are kept: the
                                    // order comes from the generated list, the set from dimCom.
                                    // Once dimCom is replaced, any combination of dimCom that the
                                    // generated list lacks is not kept.
                                    bool isMatch = false;
                                    foreach (var exist in dimCom)
                                    {
                                        if (pde == exist)
                                        {
                                            isMatch = true;
                                            break;
                                        }
                                    }
                                    if (isMatch)
                                    {
                                        domCombinations.Add(pde);
                                        var domHrefs = Regex.Split(pde, DomainElement.S_DimCom).ToList();

                                        for (int domIdx = 0; domIdx < domHrefs.Count; domIdx++)
                                        {
                                            var dom = domHrefs[domIdx];
                                            string domHref = "Total";
                                            if (dom.Contains(DomainElement.S_HycDimDom))
                                            {
                                                // To get domain href
                                                domHref = dom.Substring(dom.LastIndexOf(DomainElement.S_HycDimDom) + DomainElement.S_HycDimDom.Length);
                                                string dynrow = string.Empty;
                                                // Getting presentation arc from presentation link
                                                PresentationArc prsArc = txm.GetPresentationArcsForDomainHref(exLink, lyt.LayoutHycHref, domHref);

                                                if (prsArc != null)
                                                {
                                                    dynrow = txm.GetLabelValue(domHref, prsArc.PreferredLabel);
                                                }
                                                else
                                                {
                                                    dynrow = txm.GetLabelValue(domHref, "http://www.xbrl.org/2003/role/label");
                                                }
                                                domHref = dynrow;

                                            }
                                            var kvp = domCombinationsWithLabel.ElementAt(domIdx);
                                            kvp.Value.Add(domHref);
                                        }
                                    }
                                }
                                // When no generated combination matched, dimCom and exDomains keep
                                // the order built above.
                                if (domCombinations != null && domCombinations.Count > 0)
                                {
                                    dimCom = domCombinations;
                                    exDomains = domCombinationsWithLabel;
                                    if (isForTotal)
                                    {
                                        // The total combination has "0" for each axis (for three
                                        // axes, three "0"s joined by S_DimCom). It goes last, with
                                        // "Total" as each axis's label.
                                        string dynComb = string.Empty;
                                        foreach (var val in exDomains.Keys)                                       
                                        {
                                            dynComb = dynComb + "0" + DomainElement.S_DimCom;
                                            exDomains[val].Add("Total");
                                        }
                                        dynComb = dynComb.TrimEnd(DomainElement.S_DimCom.ToCharArray());
                                        dimCom.Add(dynComb);
                                    }
                                }
                            }
                            dimDom = null;
                            domainAndLabels = null;
                            domCombinationsWithLabel = null;
                        }
                    }
                    // To perform add needed view
                    List<LayoutDetails> llst = new List<LayoutDetails>();
                    // A horizontal primary placeholder gets its domains written vertically, and a
                    // vertical one horizontally.
                    if (lyt.IsPlaceholderHorizontal(primPH))
                    {
                        llst = ddBl.WriteVerticalDomains(ws, ref lyt, dimCom, exDomains, true);
                    }
                    else
                    {
                        llst = ddBl.WriteHorizontalDomains(ws, ref lyt, dimCom, exDomains, true);
                    }
                    ddBl = null;
                    // The caller's layout list is refreshed with the layouts just written, matched
                    // by LayoutID.
                    if(lytDet != null)
                    {
                        lytDet = UpdateLayoutDetails(lytDet, llst);
                    }
                    // Unlock worksheet
                    Startup.UnlockAllSheets(ws.Name);
                }
            }
        }

        /// <summary>
        /// Replaces, in place, each layout that has a new version with the same LayoutID. Layouts
        /// with no new version stay, and new layouts missing from the old list are not added.
        /// Returns the same list it was given.
        /// </summary>
        private List<LayoutDetails> UpdateLayoutDetails(List<LayoutDetails> oldLytDet, List<LayoutDetails> newLytDet)
        {
            for ( int i = 0; i< oldLytDet.Count; i++ )
            {
                var lytId = oldLytDet[i].LayoutID;
                var newDetails = newLytDet.Find(x => x.LayoutID== lytId);
                if(newDetails != null)
                {
                    oldLytDet[i] = newDetails;
                }

                
            }
            return oldLytDet;
        }
        /// <summary>
        /// To check whether date is match for horizantal period or not.
        /// To check start and end dates for given instance context with start and end dates for given column
        /// </summary>
        /// <param name="ws">Excel.Worksheet</param>
        /// <param name="lyt">LayoutInfo</param>
        /// <param name="insCntx">InstanceContext</param>
        /// <param name="col">string</param>
        /// <param name="startDate">System.DateTime</param>
        /// <param name="endDate">System.DateTime</param>
        /// <returns>bool</returns>
        private bool isDateMatchHor(Excel.Worksheet ws, LayoutDetails lyt, InstanceContext insCntx, string col, DateTime startDate, DateTime endDate)
        {
            // An instant fact in a column whose top primary cell carries the period start label
            // role is an opening balance. It matches the day before the start: a start of 1 April
            // 2020 takes an instant of 31 March 2020. Any other instant matches the end date. A
            // duration needs both dates equal.
            bool result = false;
            // To check whether instance context's period is instance or not
            if (insCntx.IsInstant)
            {
                // To gettop primary's label
                string topPrimaryDimLabel = ((Excel.Range)ws.Range[col + lyt.GetTopPrimaryRow()]).Value2.ToNullString();
                // To check whether top most primary range value ends with (startdate-1) and same is matched with instance context start date
                if (topPrimaryDimLabel != null && topPrimaryDimLabel.Contains("@http://www.xbrl.org/2003/role/periodStartLabel"))
                {
                    if (insCntx.InstanceDate == startDate.AddDays(-1))
                    {
                        // To set result as true
                        result = true;
                    }
                }
                // To check whether top most primary range value ends with startdate and same is matched with instance context start date
                else
                {
                    if (insCntx.InstanceDate == endDate)
                    {
                        // To set result as true
                        result = true;
                    }
                }
            }
            else
            {// To check whether instance context start date matched with given start date
                if (insCntx.PeriodStartDate == startDate)
                {
                    // To check whether given instance context end date matched with given end date
                    if (insCntx.PeriodEndDate == endDate)
                    {
                        // To set result as true
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// To check whether given group company matched with column or not.
        /// </summary>
        /// <param name="ws">Excel.Worksheet</param>
        /// <param name="lyt">LayoutInfo</param>
        /// <param name="insCntx">InstanceContext</param>
        /// <param name="col">string</param>
        /// <returns>bool</returns>
        private bool IsGroupCompanyMatch(Excel.Worksheet ws, LayoutDetails lyt, InstanceContext insCntx, string col)
        {
            // With no company domain string configured, the result is always false.
            bool result = false;
            // To get group company domain string
            string axisName = GroupCompanyEditor.GetCompanyDomainString();
            // To check whether group company domain is not null being a property exist or not
            if (axisName != null)
            {
                // Takes the second segment split off by S_HycDimDom, and from it the piece after
                // the first '#'. The string must hold both separators, or the indexing throws.
                axisName = Regex.Split(axisName, DomainElement.S_HycDimDom).ToArray()[1];
                axisName = axisName.Split('#')[1];
                // To get explicit member whose dimension id properry value equals to given axis name
                ExplicitMember expMem = insCntx.explicitMembers != null ? insCntx.explicitMembers.Find(x => x.DimensionId == axisName) : null;
                // To check whether explicit member is null or not
                if (expMem != null)
                {
                    // To check whether company present in column or not
                    if (GroupCompanyEditor.IsCompanyPresentInColumn(lyt, col, ws))
                    {
                        // To set result as true
                        result = true;
                    }
                    else
                    {
                        // To set result as false
                        result = false;
                    }
                }
                else
                {
                    // To check whether company present in column or not
                    if (GroupCompanyEditor.IsCompanyPresentInColumn(lyt, col, ws))
                    {
                        // To set result as false
                        result = false;
                    }
                    else
                    {
                        // To set result as true
                        result = true;
                    }
                }
            }
            // The result is true when fact and column agree. A fact with a company member matches
            // only a column showing the company; a fact without one matches only a column without
            // it.
            return result;
        }

        /// <summary>
        /// To check whether date is match for vertical period or not.
        /// To check start and end dates for given instance context with start and end dates for given row
        /// </summary>
        /// <param name="ws">Excel.Worksheet</param>
        /// <param name="lyt">LayoutInfo</param>
        /// <param name="insCntx">InstanceContext</param>
        /// <param name="row">int</param>
        /// <param name="startDate">System.DateTime</param>
        /// <param name="endDate">System.DateTime</param>
        /// <returns>bool</returns>
        private bool isDateMatchVer(Excel.Worksheet ws, LayoutDetails lyt, InstanceContext insCntx, int row, DateTime startDate, DateTime endDate)
        {
            // Same rule as isDateMatchHor, with the label read from the row's left primary column.
            bool result = false;
            // To check whether instance context's period is instance or not
            if (insCntx.IsInstant)
            {
                // To gettop primary's label
                string topPrimaryDimLabel = ((Excel.Range)ws.Range[lyt.GetLeftPrimaryCol() + row]).Value2.ToNullString();
                // To check whether top most primary range value ends with (startdate-1) and same is matched with instance context start date
                if (topPrimaryDimLabel != null && topPrimaryDimLabel.Contains("@http://www.xbrl.org/2003/role/periodStartLabel"))
                {
                    if (insCntx.InstanceDate == startDate.AddDays(-1))
                    {
                        // To set result as true
                        result = true;
                    }
                }
                // To check whether top most primary range value ends with startdate and same is matched with instance context start date
                else
                {
                    if (insCntx.InstanceDate == endDate)
                    {
                        // To set result as true
                        result = true;
                    }
                }
            }
            else
            {// To check whether instance context start date matched with given start date
                if (insCntx.PeriodStartDate == startDate)
                {
                    // To check whether given instance context end date matched with given end date
                    if (insCntx.PeriodEndDate == endDate)
                    {
                        // To set result as true
                        result = true;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Performing all user define axis related validations
        /// </summary>
        /// <param name="eleId"></param>
        /// <param name="axisIds"></param>
        /// <param name="mtchEles"></param>
        /// <returns></returns>
        private bool GetMatchedEles(string eleId, List<string> axisIds, List<InstanceElement> mtchEles, bool IsTypedDef)
        {
            // All of mtchEles is filtered below, including entries the caller put there before
            // this call.
            bool result = false;
            List<string> userDefAxisIds = new List<string>();
            // To add matched elements
            mtchEles.AddRange(insData.insEls.FindAll(x => x.ElementId == eleId));
            // To get user define axis id's
            foreach (string axisId in axisIds)
            {
                // Axes whose schema element has a typed domain ref are the user-defined ones. Each
                // axis id must resolve to an element, or this throws.
                XsdElement xsdEle = txm.GetXsdElementById(axisId);
                if (xsdEle.TypedDomainRef != null)
                {
                    userDefAxisIds.Add(axisId);
                }
            }
            // To validate user defined axis
            for (int i = 0; i < mtchEles.Count; i++)
            {
                // Each fact's context must exist. A context with no explicit members is given an
                // empty list, and that list stays on the shared context.
                InstanceContext insCntx = insData.insCtxs.Find(x => x.Id == mtchEles[i].contextRef);
                if (insCntx.explicitMembers == null)
                {
                    insCntx.explicitMembers = new List<ExplicitMember>();
                }
                bool isRemoved = false;
                for (int j = 0; j < insCntx.explicitMembers.Count; j++)
                {
                    ExplicitMember expMem = insCntx.explicitMembers[j];
                    // The consolidated and restated axes are ignored. Any other axis on the
                    // context must be one of the layout's axes, or the fact is dropped.
                    if (isValidAxis(expMem.DimensionId))
                    {
                        if (!axisIds.Contains(expMem.DimensionId))
                        {
                            mtchEles.RemoveAt(i);
                            i--;
                            isRemoved = true;
                            break;
                        }
                    }
                }
                if (isRemoved)
                {
                    continue;
                }
                // A fact must carry every user-defined axis of the layout. With IsTypedDef, a
                // missing one is accepted.
                if (userDefAxisIds.Count > 0)
                {
                    bool isUsed = true;
                    foreach (string userId in userDefAxisIds)
                    {
                        bool isFound = false;
                        for (int j = 0; j < insCntx.explicitMembers.Count; j++)
                        {
                            if (insCntx.explicitMembers[j].DimensionId == userId)
                            {
                                isFound = true;
                                break;
                            }
                        }
                        if (!isFound)
                        {
                            if (IsTypedDef)
                            {
                                isUsed = true;
                            }
                            else
                            {
                                isUsed = false;
                            }

                            break;
                        }
                    }
                    if (!isUsed)
                    {
                        mtchEles.RemoveAt(i);
                        i--;
                        continue;
                    }
                }
            }
            if (mtchEles.Count > 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Check whether axis is valid or not
        /// </summary>
        /// <param name="dimensionId"></param>
        /// <returns></returns>
        private bool isValidAxis(string dimensionId)
        {
            bool result = false;
            // Both configured values are split at ':' and the second piece is compared. A value
            // without ':' throws.
            if (!(dimensionId == CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':')[1] ||
                dimensionId == CommonData._APPCONFIG.RestatedDimDom.Split(':')[1]))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// To get axis of given layout
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="lyt"></param>
        /// <param name="withHyp"></param>
        /// <returns></returns>
        private List<string> GetAxis(Excel.Worksheet ws, LayoutDetails lyt, bool withHyp)
        {
            List<string> axis = new List<string>();
            List<Placeholder> domPlaceholders = lyt.Placeholders.FindAll(x => x.PlaceholderId == PlaceholderIdentifier.Domain);
            Placeholder primPlaceholder = lyt.GetPrecedencePlaceholder("#PRIM#");
            // To check whether domain placeholders is not null or empty
            if (domPlaceholders != null && domPlaceholders.Count > 0)
            {
                // To iterate through each domain placeholders
                foreach (Placeholder plce in domPlaceholders)
                {
                    // The axis href is read from each domain placeholder's header cell, and an
                    // empty cell skips the placeholder. Axes that begin the restated or the
                    // company domain string are left out.
                    string axisName = null;
                    // To check whether domain is horizontal or not
                    if (lyt.IsPlaceholderHorizontal(plce))
                    {
                        // To get axis href from a primary table placeholder by taking its start row and left most domain column
                        axisName = ((Excel.Range)ws.Range[lyt.GetLeftDomainCol() + plce.StartRow]).Value2.ToNullString();
                    }
                    else
                    {
                        // To get axis href from a primary table placeholder by taking its start column and top most domain row
                        axisName = ((Excel.Range)ws.Range[plce.StartCol + lyt.GetTopDomainRow()]).Value2.ToNullString();
                    }
                    // To check whether axis is exist or not
                    if (axisName == null)
                    {
                        continue;
                    }
                    // To check whether axis is not a restated or group compainy axis.
                    if (!(CustomDateEditor.GetRestatedDomainString().StartsWith(axisName) ||
                        (GroupCompanyEditor.GetCompanyDomainString() != null && GroupCompanyEditor.GetCompanyDomainString().StartsWith(axisName))))
                    {
                        // To check whether domain has hypercube or not
                        if (withHyp)
                        {
                            // Add axis to axis list
                            axis.Add(axisName);
                        }
                        else
                        {
                            // To get axis href
                            axisName = axisName.Substring(axisName.LastIndexOf('#') + 1);
                            // Add axis to axis list
                            axis.Add(axisName);
                        }
                    }
                }
            }
            // With withHyp false, each entry is the id after the last '#' (the whole text when
            // there is no '#').
            return axis;
        }


        /// <summary>
        /// To get unmatched instance elements
        /// </summary>
        /// <returns></returns>
        private List<InstanceElement> GetUnMatchedEles()
        {
            // Top-level facts plus unmatched tuple children, minus the filing-information
            // elements, compared by element id.
            List<InstanceElement> unMatchedEles = new List<InstanceElement>();
            unMatchedEles.AddRange(insData.insEls);
            unMatchedEles.AddRange(GetTupleUnMatchedEles());
            // Excluding any elements from filing information
            List<string> deiEles = txm.GetElementsForElrPart("FilingInformation") ?? new List<string>();
            List<string> eleIds = new List<string>();
            foreach (string deiEle in deiEles)
            {
                eleIds.Add(deiEle.ElementId());
            }
            // i is stepped back after each removal so the next item is not skipped.
            for (int i = 0; i < unMatchedEles.Count; i++)
            {
                if (eleIds.Contains(unMatchedEles[i].ElementId))
                {
                    unMatchedEles.RemoveAt(i);
                    i--;
                }
            }

            return unMatchedEles;
        }
        #endregion

    }
}
