/*
 * Derives new instance elements (facts) in an InstanceData from rules kept in Mapping.xml in the
 * settings folder. AddNewInstanceElements reloads those rules into the shared static
 * ElementMappings list through ReadMappingElementXML, then makes two passes over them. Rules that
 * name a concrete target either write a fixed value or sum weighted old facts into that element,
 * while rules whose target is "*" re-sum each old element's facts into contexts whose dimension
 * members point at a new domain member. The two private helpers choose the old facts and context
 * ids a rule applies to, by element name, value and the domains on each context's explicit
 * members. New contexts are copies of existing ones, given an id by SetID against insd.insCtxs and
 * appended only when SetID reports them as new.
 */
namespace braroMex.braroMexCore.Classes
{
    using ACRA.Utility;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using TaxonomyLoader;
    using Utility;

    /// <summary>
    /// All members are static, so the rule list and every result live in the shared field and in
    /// the InstanceData passed by reference.
    /// </summary>
    internal class MappingElements
    {
        /// <summary>
        /// Rules from the last call to ReadMappingElementXML; each call to AddNewInstanceElements
        /// replaces the list's contents before using it.
        /// </summary>
        private static List<Mapping> ElementMappings = new List<Mapping>();

        /// <summary>
        /// Builds one Mapping per Mapping element under the document root, with all of its
        /// OldElement children and one NewElement, and stores them in ElementMappings.
        /// </summary>
        private static void ReadMappingElementXML()
        {
            try
            {
                // Reset before the file check so that a missing Mapping.xml leaves an empty list
                // rather than the rules of an earlier call.
                ElementMappings = new List<Mapping>();
                var mappingXMLPath = System.IO.Path.Combine(CommonData.FolderSettingsPath, "Mapping.xml");
                if (!System.IO.File.Exists(mappingXMLPath))
                {
                    return;
                }
                XDocument definedStruct = System.Xml.Linq.XDocument.Load(mappingXMLPath);
                foreach (XElement lstCalcEl in definedStruct.Root.Elements("Mapping"))
                {
                    Mapping calcs = new Mapping();
                    foreach (XElement calcEl in lstCalcEl.Elements("OldElement"))
                    {
                        calcs.OldElements.Add(OldElement.GetOldElement(calcEl));
                    }
                    // Each NewElement child overwrites NewTaxElement, so when a Mapping holds
                    // several, only the last one is kept.
                    foreach (XElement calcEl in lstCalcEl.Elements("NewElement"))
                    {
                        calcs.NewTaxElement = NewTaxElement.GetNewElement(calcEl);
                    }
                    ElementMappings.Add(calcs);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; any rules already added before the failure stay
                // in ElementMappings and are still applied by the caller.
                ApplicationLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// Applies every mapping rule to insd in place: it adds facts and contexts to insd.insEls
        /// and insd.insCtxs and updates values of facts that a calculation targets. Rules with a
        /// concrete NewID run first, then all rules whose NewID is "*", so the second pass also
        /// sees facts created by the first. Any exception is logged and rethrown, leaving insd with
        /// whatever changes were made before it.
        /// </summary>
        public static void AddNewInstanceElements(ref InstanceData insd)
        {
            try
            {
                // Find returns only the first match, so a single sg-ssa_KeyAuditMattersOthers
                // element is removed; this happens even when no mapping rules exist.
                var periodEndEl = insd.insEls.Find(p => p.ElementId == "sg-ssa_KeyAuditMattersOthers");
                if (periodEndEl != null)
                {
                    insd.insEls.Remove(periodEndEl);
                }

                ReadMappingElementXML();

                // With no rules loaded nothing else in insd changes.
                if (ElementMappings != null && ElementMappings.Count != 0)
                {
                    List<InstanceContext> NewContexts = new List<InstanceContext>();
                    List<InstanceElement> NewElementsForAdd = new List<InstanceElement>();
                    // The four period dates are parsed as yyyy-MM-dd with "-" separators; a value
                    // in another layout makes Convert.ToDateTime throw, which ends the whole call
                    // through the outer catch.
                    DateTimeFormatInfo dtFormat = new DateTimeFormatInfo();
                    dtFormat.DateSeparator = "-";
                    dtFormat.ShortDatePattern = "yyyy-MM-dd";
                    // Each period date defaults to DateTime.Now when its sg-dei element is absent;
                    // the dates are only used to pick a start date when an instant context is
                    // turned into a duration.
                    DateTime currPeriodStart = DateTime.Now;
                    var currPeriodStartEl = insd.insEls.Find(p => p.ElementId == "sg-dei_CurrentPeriodStartDate");
                    if (currPeriodStartEl != null)
                    {
                        currPeriodStart = Convert.ToDateTime(currPeriodStartEl.value, dtFormat);
                    }
                    DateTime currPeriodEnd = DateTime.Now;
                    var currPeriodEndEl = insd.insEls.Find(p => p.ElementId == "sg-dei_CurrentPeriodEndDate");
                    if (currPeriodEndEl != null)
                    {
                        currPeriodEnd = Convert.ToDateTime(currPeriodEndEl.value, dtFormat);
                    }
                    DateTime prevPeriodStart = DateTime.Now;
                    var prevPeriodStartEl = insd.insEls.Find(p => p.ElementId == "sg-dei_PriorPeriodStartDate");
                    if (prevPeriodStartEl != null)
                    {
                        prevPeriodStart = Convert.ToDateTime(prevPeriodStartEl.value, dtFormat);
                    }
                    DateTime prevPeriodEnd = DateTime.Now;
                    var prevPeriodEndEl = insd.insEls.Find(p => p.ElementId == "sg-dei_PriorPeriodEndDate");
                    if (prevPeriodEndEl != null)
                    {
                        prevPeriodEnd = Convert.ToDateTime(prevPeriodEndEl.value, dtFormat);
                    }

                    TaxonomyLoader.TaxonomyManaging tm = new TaxonomyLoader.TaxonomyManaging();
                    // First pass: rules with a concrete target element; rules targeting "*" are
                    // handled by the second loop further down.
                    foreach (Mapping elMapping in ElementMappings)
                    {
                        if (elMapping.NewTaxElement != null && elMapping.NewTaxElement.NewID != "*")
                        {
                            // Stays true only when every OldElement of the rule finds at least one
                            // qualifying fact; a single old element without facts skips the whole
                            // rule.
                            bool noOldValForNew = true;
                            List<string> oldUniqCtxs = new List<string>();
                            List<InstanceElement> oldInsEls = new List<InstanceElement>();
                            foreach (OldElement oldTaxEl in elMapping.OldElements)
                            {
                                List<string> uComCtxsUsed = new List<string>();
                                // Collects the facts of this old element together with the
                                // distinct ids of the contexts they use; the context ids from all
                                // old elements are merged into oldUniqCtxs without repeats.
                                var insOldTaxEls = GetValidOldInstanceElements(oldTaxEl, ref insd, out uComCtxsUsed, oldTaxEl.OldID == elMapping.NewTaxElement.NewID);
                                if (insOldTaxEls == null || insOldTaxEls.Count == 0)
                                {
                                    noOldValForNew = false;
                                    break;
                                }
                                oldInsEls.AddRange(insOldTaxEls);
                                foreach (string unUsC in uComCtxsUsed)
                                {
                                    if (!oldUniqCtxs.Contains(unUsC))
                                    {
                                        oldUniqCtxs.Add(unUsC);
                                    }
                                }
                            }
                            if (!noOldValForNew)
                            {
                                continue;
                            }
                            // A rule with neither a fixed value nor calculations produces nothing,
                            // so the taxonomy lookups below are avoided.
                            if (string.IsNullOrEmpty(elMapping.NewTaxElement.NewValue) && (elMapping.NewTaxElement.Calculations == null || elMapping.NewTaxElement.Calculations.Count == 0))
                            {
                                continue;
                            }
                            string ns = string.Empty;
                            // Resolves the target by name to its schema element, namespace and
                            // href; these three values are stamped on every fact this rule
                            // creates.
                            var txEl = tm.GetXsdElementByName(elMapping.NewTaxElement.NewID, out ns);
                            var insElHref = tm.GetHrefById(txEl.Id);

                            // Fixed-value branch: one fact carrying NewValue is added in each
                            // context used by the old facts, with the context adjusted to the
                            // target's period type.
                            if (!string.IsNullOrEmpty(elMapping.NewTaxElement.NewValue))
                            {
                                foreach (var uniqCtx in oldUniqCtxs)
                                {
                                    InstanceContext insCtx = insd.insCtxs.Find(p => p.Id == uniqCtx);
                                    string addCtxNewID = uniqCtx;
                                    // An instant context cannot hold a duration element, so a
                                    // duration copy ending on the instant date is made; its start
                                    // is the current or prior period start when the instant equals
                                    // that period's end, otherwise one year back plus a day.
                                    if (insCtx.IsInstant && txEl.PeriodType == "duration")
                                    {
                                        InstanceContext addCtx = new InstanceContext(insCtx);
                                        addCtx.IsInstant = false;
                                        addCtx.InstanceDate = DateTime.MinValue;
                                        addCtx.PeriodEndDate = insCtx.InstanceDate;
                                        if (insCtx.InstanceDate == currPeriodEnd)
                                        {
                                            addCtx.PeriodStartDate = currPeriodStart;
                                        }
                                        else if (insCtx.InstanceDate == prevPeriodEnd)
                                        {
                                            addCtx.PeriodStartDate = prevPeriodStart;
                                        }
                                        else
                                        {
                                            // For an instant of 2023-06-30 this gives 2022-06-30
                                            // plus one day, so the duration runs from 2022-07-01
                                            // to 2023-06-30.
                                            addCtx.PeriodStartDate = insCtx.InstanceDate.AddYears(-1).AddDays(1);
                                        }

                                        bool addResult = false;
                                        // SetID assigns the copy an id from the existing contexts
                                        // and reports through addResult whether it should be
                                        // added; the copy is appended only then, but its Id is
                                        // used as the fact's context either way.
                                        addCtx.SetID(insd.insCtxs, out addResult);
                                        if (addResult)
                                        {
                                            insd.insCtxs.Add(addCtx);
                                        }
                                        addCtxNewID = addCtx.Id;

                                    }
                                    else if (!insCtx.IsInstant && txEl.PeriodType == "instant")
                                    {
                                        // The reverse case: a duration context becomes an instant
                                        // on its PeriodEndDate for an instant-typed target.
                                        InstanceContext addCtx = new InstanceContext(insCtx);
                                        addCtx.IsInstant = true;
                                        addCtx.PeriodStartDate = DateTime.MinValue;
                                        addCtx.PeriodEndDate = DateTime.MinValue;
                                        addCtx.InstanceDate = insCtx.PeriodEndDate;
                                        bool addResult = false;
                                        addCtx.SetID(insd.insCtxs, out addResult);
                                        if (addResult)
                                        {
                                            insd.insCtxs.Add(addCtx);
                                        }
                                        addCtxNewID = addCtx.Id;

                                    }

                                    // decimals and unitRef come from the first old fact; that list
                                    // is non-empty here because every old element contributed at
                                    // least one fact and the loop runs only when some context was
                                    // found.
                                    InstanceElement addInsEl = new InstanceElement();
                                    addInsEl.Element = elMapping.NewTaxElement.NewID;
                                    addInsEl.ElementId = txEl.Id;
                                    addInsEl.ElementHref = insElHref;
                                    addInsEl.ElementNs = ns;
                                    addInsEl.contextRef = addCtxNewID;
                                    addInsEl.decimals = oldInsEls[0].decimals;
                                    addInsEl.unitRef = oldInsEls[0].unitRef;
                                    addInsEl.value = elMapping.NewTaxElement.NewValue;

                                    // No check is made for an existing fact of the same element
                                    // and context, so each run adds one fact per context.
                                    insd.insEls.Add(addInsEl);
                                }
                            }
                            // Calculation branch: each CalculationElements entry sums its old
                            // facts, scaled by each old element's Multiplier, into the target
                            // element for every matching context.
                            if (elMapping.NewTaxElement.Calculations != null && elMapping.NewTaxElement.Calculations.Count > 0)
                            {
                                foreach (CalculationElements singleMapping in elMapping.NewTaxElement.Calculations)
                                {
                                    List<string> oldUniqContxs = new List<string>();
                                    List<InstanceElement> oldInsElements = new List<InstanceElement>();
                                    foreach (OldElement oldTaxEl in singleMapping.OldElementList)
                                    {
                                        // An OldID of "*" takes every fact in contexts whose
                                        // dimensions suit that entry's domains, whatever the
                                        // element; other ids select facts by element name and
                                        // value.
                                        if (oldTaxEl.OldID == "*")
                                        {
                                            List<string> uComCtxsUsed = new List<string>();
                                            var insOldTaxEls = GetValidOldInstanceElementsByContext(oldTaxEl, ref insd, out uComCtxsUsed);
                                            oldInsElements.AddRange(insOldTaxEls);
                                            foreach (string unUsC in uComCtxsUsed)
                                            {
                                                if (!oldUniqContxs.Contains(unUsC))
                                                {
                                                    oldUniqContxs.Add(unUsC);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            List<string> uComCtxsUsed = new List<string>();
                                            var insOldTaxEls = GetValidOldInstanceElements(oldTaxEl, ref insd, out uComCtxsUsed, oldTaxEl.OldID == elMapping.NewTaxElement.NewID);
                                            oldInsElements.AddRange(insOldTaxEls);
                                            foreach (string unUsC in uComCtxsUsed)
                                            {
                                                if (!oldUniqContxs.Contains(unUsC))
                                                {
                                                    oldUniqContxs.Add(unUsC);
                                                }
                                            }
                                        }
                                    }
                                    // Ids of the target contexts, one per source context after its
                                    // dimension members are reduced.
                                    List<string> matchedCtxUID = new List<string>();
                                    foreach (string uniqC in oldUniqContxs)
                                    {
                                        InstanceContext dupInsCtx = insd.insCtxs.Find(p => p.Id == uniqC);
                                        InstanceContext addCtx = new InstanceContext(dupInsCtx);

                                        // Removes restated members, and when the rule has no
                                        // NewDomain also every member other than the consolidated
                                        // one; after RemoveAt the index is stepped back so the
                                        // following indR++ revisits the same position, which now
                                        // holds the next member.
                                        int indR = 0;
                                        while (indR < addCtx.explicitMembers.Count)
                                        {
                                            if (addCtx.explicitMembers[indR].DimensionId == TaxonomyLoader.InstanceContext.RestatedDimensionId)
                                            {
                                                addCtx.explicitMembers.RemoveAt(indR);
                                                indR--;
                                            }
                                            else
                                            {
                                                if (string.IsNullOrEmpty(elMapping.NewTaxElement.NewDomain))
                                                {
                                                    if (addCtx.explicitMembers[indR].DimensionId != TaxonomyLoader.InstanceContext.ConsolidatedDimensionId)
                                                    {
                                                        addCtx.explicitMembers.RemoveAt(indR);
                                                        indR--;
                                                    }
                                                }
                                            }
                                            indR++;
                                        }

                                        bool addResult = false;
                                        // The reduced copy is appended only when SetID reports it
                                        // as new; otherwise its Id, set by SetID, is still
                                        // recorded so the sum goes to the context SetID
                                        // identified.
                                        addCtx.SetID(insd.insCtxs, out addResult);
                                        if (addResult)
                                        {
                                            matchedCtxUID.Add(addCtx.Id);
                                            insd.insCtxs.Add(addCtx);
                                        }
                                        else
                                        {
                                            matchedCtxUID.Add(addCtx.Id);
                                        }
                                    }
                                    // Several source contexts can reduce to the same target id, so
                                    // later repeats are removed; without this the same sum would
                                    // be computed and written more than once.
                                    for (int ctmatch = 0; ctmatch < matchedCtxUID.Count; ctmatch++)
                                    {
                                        for (int ctmatchNext = ctmatch + 1; ctmatchNext < matchedCtxUID.Count; ctmatchNext++)
                                        {
                                            if (matchedCtxUID[ctmatch] == matchedCtxUID[ctmatchNext])
                                            {
                                                matchedCtxUID.RemoveAt(ctmatchNext);
                                                ctmatchNext--;
                                            }
                                        }
                                    }

                                    foreach (string muniqCtx in matchedCtxUID)
                                    {
                                        // The target element may already have a fact in this
                                        // context, either from the input or from an earlier rule
                                        // or calculation.
                                        InstanceElement alreadyAddedEl = insd.insEls.Find(p => p.Element == elMapping.NewTaxElement.NewID && p.contextRef == muniqCtx);
                                        // An existing fact is overwritten only when the
                                        // calculation lists the target itself among its inputs;
                                        // otherwise that context is left as it is.
                                        if (singleMapping.OldElementList.Find(p => p.OldID == elMapping.NewTaxElement.NewID) == null && alreadyAddedEl != null)
                                        {
                                            continue;
                                        }
                                        InstanceContext currCtx = insd.insCtxs.Find(p => p.Id == muniqCtx);
                                        bool someDataForMulti = false;
                                        decimal multPagesCnts = 0;
                                        // Adds up every old fact whose period and dimensions line
                                        // up with the target context; multPagesCnts holds the
                                        // weighted total and someDataForMulti records whether
                                        // anything matched.
                                        foreach (InstanceElement insEl_Ch in oldInsElements)
                                        {
                                            InstanceContext tmpDefCtx = insd.insCtxs.Find(p => p.Id == insEl_Ch.contextRef);
                                            // Periods line up when an instant and a duration share
                                            // the end date, when at least one side is a duration
                                            // and both start and end agree, or when both are
                                            // instants on the same date.
                                            if (tmpDefCtx.InstanceDate == currCtx.PeriodEndDate || tmpDefCtx.PeriodEndDate == currCtx.InstanceDate
                                                    || (!(tmpDefCtx.IsInstant && currCtx.IsInstant) && tmpDefCtx.PeriodEndDate == currCtx.PeriodEndDate && tmpDefCtx.PeriodStartDate == currCtx.PeriodStartDate)
                                                    || (tmpDefCtx.IsInstant && currCtx.IsInstant && tmpDefCtx.InstanceDate == currCtx.InstanceDate))
                                            {
                                                //check consolidateItem
                                                bool isMatchCtx = false;
                                                // Without a NewDomain, sharing the same consolidated
                                                // member is enough to match; a full member
                                                // comparison through DoExplicitMembersMatch can also
                                                // set the match in either case.
                                                if (string.IsNullOrEmpty(elMapping.NewTaxElement.NewDomain))
                                                {
                                                    if (DoExplicitMembersMatchOnlyConsDom(tmpDefCtx.explicitMembers, currCtx.explicitMembers))
                                                    {
                                                        isMatchCtx = true;
                                                    }
                                                }
                                                if (InstanceContext.DoExplicitMembersMatch(tmpDefCtx.explicitMembers, currCtx.explicitMembers, true))
                                                {
                                                    isMatchCtx = true;
                                                }

                                                if (isMatchCtx)
                                                {
                                                    decimal tmpDecSUm = 0;
                                                    // Parsed with the invariant culture; a value that
                                                    // does not parse adds zero but still counts as
                                                    // matched data.
                                                    decimal.TryParse(insEl_Ch.value, NumberStyles.Number, CultureInfo.InvariantCulture, out tmpDecSUm);
                                                    // The multiplier comes from the OldElement whose
                                                    // OldID equals the fact's element name, falling back
                                                    // to the "*" entry for facts collected by context.
                                                    OldElement oldCMul = singleMapping.OldElementList.Find(p => p.OldID == insEl_Ch.Element) ?? singleMapping.OldElementList.Find(p => p.OldID == "*");
                                                    // For example, facts of 500 with multiplier 1 and
                                                    // 120 with multiplier -1 give a total of 380.
                                                    multPagesCnts += Convert.ToDecimal(oldCMul.Multiplier) * tmpDecSUm;
                                                    someDataForMulti = true;
                                                }
                                            }
                                        }
                                        if (someDataForMulti)
                                        {
                                            if (alreadyAddedEl != null)
                                            {
                                                // decimal.ToString is used first; a string
                                                // containing E is passed through
                                                // FormatDecimalToString.ToLongString before being
                                                // reparsed.
                                                alreadyAddedEl.value = multPagesCnts.ToString();
                                                if (alreadyAddedEl.value.ToUpper().Contains("E"))
                                                {
                                                    alreadyAddedEl.value = FormatDecimalToString.ToLongString(alreadyAddedEl.value);
                                                }
                                                // The custom format keeps up to fifteen decimals and
                                                // drops trailing zeros, so 380.00 becomes 380 and
                                                // 12.50 becomes 12.5.
                                                alreadyAddedEl.value = Convert.ToDecimal(alreadyAddedEl.value).ToString("#0.###############").TrimEnd('.');
                                            }
                                            else
                                            {
                                                InstanceElement addInsEl = new InstanceElement();
                                                addInsEl.Element = elMapping.NewTaxElement.NewID;
                                                addInsEl.ElementId = txEl.Id;
                                                addInsEl.ElementHref = insElHref;
                                                addInsEl.ElementNs = ns;
                                                addInsEl.contextRef = muniqCtx;
                                                // A new fact takes decimals and unit from the first
                                                // collected old fact, whichever element or context
                                                // that was.
                                                addInsEl.decimals = oldInsElements[0].decimals;
                                                addInsEl.unitRef = oldInsElements[0].unitRef;
                                                addInsEl.value = multPagesCnts.ToString();
                                                if (addInsEl.value.ToUpper().Contains("E"))
                                                {
                                                    addInsEl.value = FormatDecimalToString.ToLongString(addInsEl.value);
                                                }
                                                addInsEl.value = Convert.ToDecimal(addInsEl.value).ToString("#0.###############").TrimEnd('.');

                                                insd.insEls.Add(addInsEl);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Second pass: rules whose target is "*" keep each old element as it is and
                    // re-home its summed facts into contexts whose members use the rule's
                    // NewDomain.
                    foreach (Mapping elMapping in ElementMappings)
                    {
                        if (elMapping.NewTaxElement != null && elMapping.NewTaxElement.NewID == "*")
                        {
                            NewTaxElement newCombEl = elMapping.NewTaxElement;
                            // Only calculations are used here; a rule with a fixed NewValue but no
                            // calculations adds nothing in this pass.
                            if (string.IsNullOrEmpty(newCombEl.NewValue) && (newCombEl.Calculations == null || newCombEl.Calculations.Count == 0))
                            {
                                continue;
                            }

                            if (newCombEl.Calculations != null && newCombEl.Calculations.Count > 0)
                            {
                                foreach (CalculationElements singleMapping in newCombEl.Calculations)
                                {
                                    string nsD = string.Empty;
                                    // NewDomain names the domain member written into the rebuilt
                                    // contexts; its id, namespace and href are resolved once per
                                    // calculation.
                                    var txElD = tm.GetXsdElementByName(newCombEl.NewDomain, out nsD);
                                    var insElHrefD = tm.GetHrefById(txElD.Id);
                                    List<string> oldUniqContxs = new List<string>();
                                    List<InstanceElement> oldInsElements = new List<InstanceElement>();
                                    foreach (OldElement oldTaxEl in singleMapping.OldElementList)
                                    {
                                        List<string> uComCtxsUsed = new List<string>();
                                        var insOldTaxEls = GetValidOldInstanceElementsByContext(oldTaxEl, ref insd, out uComCtxsUsed);
                                        oldInsElements.AddRange(insOldTaxEls);
                                        foreach (string unUsC in uComCtxsUsed)
                                        {
                                            if (!oldUniqContxs.Contains(unUsC))
                                            {
                                                oldUniqContxs.Add(unUsC);
                                            }
                                        }
                                    }

                                    // Distinct element ids among the collected facts; each is
                                    // summed separately so different elements never mix.
                                    List<string> elIDsFromIns = new List<string>();
                                    for (int eli = 0; eli < oldInsElements.Count; eli++)
                                    {
                                        if (!elIDsFromIns.Contains(oldInsElements[eli].ElementId))
                                        {
                                            elIDsFromIns.Add(oldInsElements[eli].ElementId);
                                        }
                                    }
                                    foreach (string elID in elIDsFromIns)
                                    {
                                        var insElHref = tm.GetHrefById(elID);
                                        string ns = string.Empty;
                                        var txEl = tm.GetXsdElementById(elID, out ns);
                                        // endctxs and replaceCtx are parallel lists with one entry
                                        // per context holding this element: a period key and
                                        // whether that context carries a consolidated member.
                                        List<string> endctxs = new List<string>();
                                        List<bool> replaceCtx = new List<bool>();
                                        foreach (string uniqCtx in oldUniqContxs)
                                        {
                                            InstanceElement tmpIns = oldInsElements.Find(p => p.ElementId == elID && p.contextRef == uniqCtx);
                                            if (tmpIns == null)
                                            {
                                                continue;
                                            }
                                            InstanceContext tmpInsCtx = insd.insCtxs.Find(p => p.Id == uniqCtx);
                                            bool isPresentConsItem = (tmpInsCtx.explicitMembers.Find(p => p.DimensionId == InstanceContext.ConsolidatedDimensionId) != null);
                                            if (isPresentConsItem)
                                            {
                                                replaceCtx.Add(true);
                                            }
                                            else
                                            {
                                                replaceCtx.Add(false);
                                            }
                                            // Instants are keyed as yyyy-MM-dd and durations as
                                            // end_start, for example 2023-12-31_2023-01-01, so
                                            // facts of equal period can be compared as strings.
                                            if (tmpInsCtx.IsInstant)
                                            {
                                                endctxs.Add(tmpInsCtx.InstanceDate.ToString("yyyy-MM-dd"));
                                            }
                                            else
                                            {
                                                endctxs.Add(tmpInsCtx.PeriodEndDate.ToString("yyyy-MM-dd") + "_" + tmpInsCtx.PeriodStartDate.ToString("yyyy-MM-dd"));
                                            }
                                        }
                                        // For each key, all facts of this element with the same
                                        // period key and the same presence or absence of a
                                        // consolidated member are summed, which merges facts that
                                        // differ only in their other dimension members.
                                        for (int col = 0; col < endctxs.Count; col++)
                                        {
                                            Predicate<InstanceElement> seachForSingleMatch = delegate (InstanceElement p)
                                            {
                                                return p.ElementId == elID;
                                            };
                                            var insFindAll = oldInsElements.FindAll(seachForSingleMatch);
                                            bool someDataForMulti = false;
                                            decimal multPagesCnts = 0;
                                            InstanceContext finalCtx = null;
                                            string conSUnit = string.Empty;
                                            string conSDecim = string.Empty;
                                            foreach (InstanceElement insEl in insFindAll)
                                            {
                                                var tmpDefCtx = insd.insCtxs.Find(p => p.Id == insEl.contextRef);
                                                // The key rebuilt from the fact's own context must
                                                // equal the column key exactly.
                                                if ((tmpDefCtx.IsInstant && tmpDefCtx.InstanceDate.ToString("yyyy-MM-dd") == endctxs[col])
                                                        || (!tmpDefCtx.IsInstant && (tmpDefCtx.PeriodEndDate.ToString("yyyy-MM-dd") + "_" + tmpDefCtx.PeriodStartDate.ToString("yyyy-MM-dd")) == endctxs[col]))
                                                {
                                                    //check consolidateItem
                                                    bool isMatchCtx = false;
                                                    if (replaceCtx[col])
                                                    {
                                                        if (tmpDefCtx.explicitMembers.Find(p => p.DimensionId == InstanceContext.ConsolidatedDimensionId) != null)
                                                        {
                                                            isMatchCtx = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (tmpDefCtx.explicitMembers.Find(p => p.DimensionId == InstanceContext.ConsolidatedDimensionId) == null)
                                                        {
                                                            isMatchCtx = true;
                                                        }
                                                    }

                                                    if (!isMatchCtx)
                                                    {
                                                        continue;
                                                    }

                                                    decimal tmpDecSUm = 0;
                                                    // Unlike the first pass, this parse uses the current
                                                    // culture; values that do not parse add zero.
                                                    decimal.TryParse(insEl.value, out tmpDecSUm);
                                                    // The context, unit and decimals of the last
                                                    // matching fact are kept and used for the new fact.
                                                    finalCtx = tmpDefCtx;
                                                    conSUnit = insEl.unitRef;
                                                    conSDecim = insEl.decimals;
                                                    multPagesCnts += tmpDecSUm;
                                                    someDataForMulti = true;
                                                }
                                            }
                                            if (someDataForMulti)
                                            {
                                                // The copy keeps consolidated and restated members
                                                // unchanged and points every other member at the
                                                // NewDomain member.
                                                InstanceContext tmpCtx1 = new InstanceContext(finalCtx);
                                                for (int indR = 0; indR < tmpCtx1.explicitMembers.Count; indR++)
                                                {
                                                    if (tmpCtx1.explicitMembers[indR].DimensionId != InstanceContext.ConsolidatedDimensionId && tmpCtx1.explicitMembers[indR].DimensionId != InstanceContext.RestatedDimensionId)
                                                    {
                                                        tmpCtx1.explicitMembers[indR].Domain = newCombEl.NewDomain;
                                                        tmpCtx1.explicitMembers[indR].DomainId = txElD.Id;
                                                        tmpCtx1.explicitMembers[indR].DomainNs = nsD;
                                                        tmpCtx1.explicitMembers[indR].DomainHref = insElHrefD;
                                                    }
                                                }

                                                bool addResult = false;
                                                // Contexts that differed only in their domain
                                                // members now reduce to the same copy, so SetID lets
                                                // them share one context and it is appended only
                                                // once.
                                                tmpCtx1.SetID(insd.insCtxs, out addResult);
                                                if (addResult)
                                                {
                                                    insd.insCtxs.Add(tmpCtx1);
                                                }
                                                // Several columns can share a period key and
                                                // consolidated flag and yield the same total; this
                                                // check keeps a single fact per element and context.
                                                var isInsEl = insd.insEls.Find(p => p.ElementId == elID && p.contextRef == tmpCtx1.Id);
                                                if (isInsEl == null)
                                                {
                                                    InstanceElement addInsEl = new InstanceElement();
                                                    // The element name is taken as the second segment of
                                                    // the id split on underscores, so an id like
                                                    // sg-as_Revenue gives Revenue.
                                                    addInsEl.Element = elID.Split('_')[1];
                                                    addInsEl.ElementId = elID;
                                                    addInsEl.ElementHref = insElHref;
                                                    addInsEl.ElementNs = ns;
                                                    addInsEl.contextRef = tmpCtx1.Id;
                                                    addInsEl.decimals = conSDecim;
                                                    addInsEl.unitRef = conSUnit;
                                                    addInsEl.value = multPagesCnts.ToString();
                                                    if (addInsEl.value.ToUpper().Contains("E"))
                                                    {
                                                        addInsEl.value = FormatDecimalToString.ToLongString(addInsEl.value);
                                                    }
                                                    addInsEl.value = Convert.ToDecimal(addInsEl.value).ToString("#0.###############").TrimEnd('.');

                                                    insd.insEls.Add(addInsEl);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged and then rethrown, so callers see the failure even though insd may
                // already be partly modified.
                ApplicationLog.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Compares two member lists by their consolidated dimension only: after filtering, the
        /// lists must have equal counts and every member of the first needs a member in the second
        /// with the same prefixDimension and the same TypedDomian, or the same prefixDomain when
        /// TypedDomian is null.
        /// </summary>
        public static bool DoExplicitMembersMatchOnlyConsDom(List<ExplicitMember> thisExplMemsP, List<ExplicitMember> othExplMemsP)
        {
            bool domMathch = false;
            List<ExplicitMember> thisExplMems = ExplicitMember.CopyTo(thisExplMemsP);
            List<ExplicitMember> othExplMems = ExplicitMember.CopyTo(othExplMemsP);
            // Filtering runs only when RestatedDimensionId is set; then every member whose
            // prefixDimension.ElId() differs from the consolidated dimension id is removed from
            // the working lists returned by ExplicitMember.CopyTo.
            if (TaxonomyLoader.InstanceContext.RestatedDimensionId != null)
            {
                for (int indT = 0; indT < thisExplMems.Count; indT++)
                {
                    if (thisExplMems[indT].prefixDimension.ElId() != TaxonomyLoader.InstanceContext.ConsolidatedDimensionId)
                    {
                        thisExplMems.RemoveAt(indT);
                        indT--;
                    }
                }
                for (int indT = 0; indT < othExplMems.Count; indT++)
                {
                    if (othExplMems[indT].prefixDimension.ElId() != TaxonomyLoader.InstanceContext.ConsolidatedDimensionId)
                    {
                        othExplMems.RemoveAt(indT);
                        indT--;
                    }
                }
            }
            // Different counts after filtering, such as one list with a consolidated member and
            // one without, always give false.
            if (thisExplMems.Count == othExplMems.Count)
            {
                // Set to true as soon as a member without a partner is found, which makes the
                // result false.
                bool allMatchDimDom = false;
                foreach (ExplicitMember thissingleEM in thisExplMems)
                {
                    bool domMatchFound = false;
                    foreach (ExplicitMember thisotherEM in othExplMems)
                    {
                        if (thissingleEM.TypedDomian != null)
                        {
                            if ((thissingleEM.prefixDimension == thisotherEM.prefixDimension) && (thissingleEM.TypedDomian == thisotherEM.TypedDomian))
                            {
                                domMatchFound = true;
                                break;
                            }
                        }
                        else
                        {
                            if ((thissingleEM.prefixDimension == thisotherEM.prefixDimension) && (thissingleEM.prefixDomain == thisotherEM.prefixDomain))
                            {
                                domMatchFound = true;
                                break;
                            }
                        }
                    }
                    if (!domMatchFound)
                    {
                        allMatchDimDom = true;
                        break;
                    }
                }
                if (!allMatchDimDom)
                {
                    domMathch = true;
                }
            }

            // Two lists that both keep only the same consolidated member match even when their
            // other members differ; two lists left empty also match.
            return domMathch;
        }

        /// <summary>
        /// Returns every fact, of any element, that sits in a context whose dimensions suit the old
        /// element's domains, plus the distinct ids of those contexts in their order within
        /// insd.insCtxs. OldID and OldValue are not consulted here.
        /// </summary>
        private static List<InstanceElement> GetValidOldInstanceElementsByContext(OldElement oldEl, ref InstanceData insd, out List<string> uniqCtxs)
        {
            uniqCtxs = new List<string>();
            for (int indCtx = 0; indCtx < insd.insCtxs.Count; indCtx++)
            {
                bool isConstValid = true;
                var tmpInsCtx = insd.insCtxs[indCtx];
                // With domains listed, a context qualifies only if every member is consolidated,
                // restated or in OldDomains, and at least one member is in OldDomains; a context
                // with no members is rejected.
                if (oldEl.OldDomains != null && oldEl.OldDomains.Count > 0)
                {
                    if (tmpInsCtx.explicitMembers == null || tmpInsCtx.explicitMembers.Count == 0)
                    {
                        isConstValid = false;
                    }
                    else
                    {
                        bool domMatchFound = false;
                        foreach (ExplicitMember tEM in tmpInsCtx.explicitMembers)
                        {
                            if (tEM.DimensionId == TaxonomyLoader.InstanceContext.ConsolidatedDimensionId || tEM.DimensionId == TaxonomyLoader.InstanceContext.RestatedDimensionId)
                            {
                                isConstValid = true;
                            }
                            else if (oldEl.OldDomains.Contains(tEM.Domain))
                            {
                                domMatchFound = true;
                                isConstValid = true;
                            }
                            else
                            {
                                isConstValid = false;
                                break;
                            }
                        }
                        // A context holding only consolidated or restated members is rejected here
                        // because no listed domain appeared.
                        if (!domMatchFound)
                        {
                            isConstValid = false;
                        }
                    }
                }
                else
                {
                    // With no domains listed, a context qualifies when it has no members or only
                    // consolidated and restated members.
                    if (oldEl.OldDomains == null || oldEl.OldDomains.Count == 0)
                    {
                        if (tmpInsCtx.explicitMembers == null || tmpInsCtx.explicitMembers.Count == 0)
                        {
                            isConstValid = true;
                        }
                        else
                        {
                            foreach (ExplicitMember tEM in tmpInsCtx.explicitMembers)
                            {
                                if (tEM.DimensionId == TaxonomyLoader.InstanceContext.ConsolidatedDimensionId || tEM.DimensionId == TaxonomyLoader.InstanceContext.RestatedDimensionId)
                                {
                                    isConstValid = true;
                                }
                                else
                                {
                                    isConstValid = false;
                                    break;
                                }
                            }
                        }
                    }
                }
                // For example, with OldDomains of A, a context with consolidated plus domain A
                // qualifies, while one with domain B or with only consolidated does not.
                if (isConstValid)
                {
                    if (!uniqCtxs.Contains(tmpInsCtx.Id))
                    {
                        uniqCtxs.Add(tmpInsCtx.Id);
                    }
                }
            }
            // Facts are gathered context by context, so the result is ordered by context and then
            // by their order in insd.insEls.
            List<InstanceElement> retVal = new List<InstanceElement>();
            foreach (string uin in uniqCtxs)
            {
                Predicate<InstanceElement> srhfn = delegate (InstanceElement p)
                {
                    return p.contextRef == uin;
                };
                var unElo = insd.insEls.FindAll(srhfn);
                retVal.AddRange(unElo);
            }
            return retVal;
        }

        /// <summary>
        /// Returns the facts whose element name equals OldID, filtered by OldValue and by the
        /// domains on their contexts, and the distinct context ids they use.
        /// </summary>
        private static List<InstanceElement> GetValidOldInstanceElements(OldElement oldEl, ref InstanceData insd, out List<string> uniqCtxs, bool includeAllContexts)
        {
            // The argument is replaced with true on entry, so the filter below behaves the same
            // whatever the caller passed.
            includeAllContexts = true;
            uniqCtxs = new List<string>();
            var oldTaxEls = insd.insEls.FindAll(p => p.Element == oldEl.OldID);
            for (int ii = 0; ii < oldTaxEls.Count; ii++)
            {
                // When OldValue is set, only facts whose value equals it exactly as a string are
                // kept.
                if (!string.IsNullOrEmpty(oldEl.OldValue) && oldTaxEls[ii].value != oldEl.OldValue)
                {
                    oldTaxEls.RemoveAt(ii);
                    ii--;
                    continue;
                }
                bool consMatch = true;
                var insCtx = insd.insCtxs.Find(p => p.Id == oldTaxEls[ii].contextRef);
                // consMatch is computed with the same domain rules as in
                // GetValidOldInstanceElementsByContext, for the fact's own context.
                if (oldEl.OldDomains != null && oldEl.OldDomains.Count > 0)
                {
                    if (insCtx.explicitMembers == null || insCtx.explicitMembers.Count == 0)
                    {
                        consMatch = false;
                    }
                    else
                    {
                        bool domMatchFound = false;
                        foreach (ExplicitMember tEM in insCtx.explicitMembers)
                        {
                            if (tEM.DimensionId == TaxonomyLoader.InstanceContext.ConsolidatedDimensionId || tEM.DimensionId == TaxonomyLoader.InstanceContext.RestatedDimensionId)
                            {
                                consMatch = true;
                            }
                            else if (oldEl.OldDomains.Contains(tEM.Domain))
                            {
                                domMatchFound = true;
                                consMatch = true;
                            }
                            else
                            {
                                consMatch = false;
                                break;
                            }
                        }
                        if (!domMatchFound)
                        {
                            consMatch = false;
                        }
                    }
                }
                else
                {
                    if (oldEl.OldDomains == null || oldEl.OldDomains.Count == 0)
                    {
                        if (insCtx.explicitMembers == null || insCtx.explicitMembers.Count == 0)
                        {
                            consMatch = true;
                        }
                        else
                        {
                            foreach (ExplicitMember tEM in insCtx.explicitMembers)
                            {
                                if (tEM.DimensionId == TaxonomyLoader.InstanceContext.ConsolidatedDimensionId || tEM.DimensionId == TaxonomyLoader.InstanceContext.RestatedDimensionId)
                                {
                                    consMatch = true;
                                }
                                else
                                {
                                    consMatch = false;
                                    break;
                                }
                            }
                        }
                    }
                }
                // && binds before ||, and includeAllContexts is true here, so a fact is kept
                // whenever no domains are listed, and otherwise only when consMatch holds.
                if (includeAllContexts && (oldEl.OldDomains == null || oldEl.OldDomains.Count <= 0) || consMatch)
                {
                    if (!uniqCtxs.Contains(oldTaxEls[ii].contextRef))
                    {
                        uniqCtxs.Add(oldTaxEls[ii].contextRef);
                    }
                }
                else
                {
                    oldTaxEls.RemoveAt(ii);
                    ii--;
                    continue;
                }
            }
            // The filtered list keeps the insertion order of insd.insEls; an empty list makes the
            // first pass skip the rule.
            return oldTaxEls;
        }
    }
}
