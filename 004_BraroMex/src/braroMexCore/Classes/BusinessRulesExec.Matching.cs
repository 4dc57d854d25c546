/*
 * Checks the facts of one element in an instance against the reporting periods and the
 * consolidated nature-of-report member, returning BusinessRuleResult entries for facts that lack
 * an expected counterpart. ElementDateMatching pairs current-period facts with previous-period
 * facts. ElementGroupCompanyMatching splits facts by whether their context carries the configured
 * nature member, then pairs them through IsSameContextIgnoringNature. ElementRestatedMatching runs
 * only for mandatory elements and reports at most one context for each of its two groups. All
 * three read insd.insEls and insd.insCtxs, the period dates held on the class and
 * CommonData._APPCONFIG settings; the only result that can be true is the single "Any" result from
 * ElementDateMatching.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

using TaxonomyLoader;
using braroMex.braroMexCore.Common;
using System.Text.RegularExpressions;
using System.Web;
using braroMex.braroMexCore.Properties;
using RestSharp;
using System.Xml.XPath;
using Microsoft.Office.Interop.Excel;


namespace braroMex.braroMexCore.Classes
{
    public partial class BusinessRulesExec
    {
        /// <summary>
        /// Classifies the element's facts as current-period or previous-period and reports facts
        /// that have no partner in the other period. strTag picks the direction: "Current" checks
        /// current facts, "Previous" checks previous facts, and any other tag returns one existence
        /// result. Each fact's contextRef is expected to resolve to a context in insd.insCtxs,
        /// because the looked-up context is used directly.
        /// </summary>
        private List<BusinessRuleResult> ElementDateMatching(string strTag, string elementId, InstanceData insd, string ruleType,bool IsignoreDim, List<DefinitionElementDimension> dfElDims)
        {
            List<BusinessRuleResult> rslt = new List<BusinessRuleResult>();

            

            // Elements listed in ExcludeComparativeElement are never checked in either period
            // direction; the empty list means no failure is reported for them.
            if ((strTag == "Current" || strTag == "Previous") && (CommonData._APPCONFIG.ExcludeComparativeElement != null && CommonData._APPCONFIG.ExcludeComparativeElement.Count > 0 && CommonData._APPCONFIG.ExcludeComparativeElement.Contains(elementId)))
            {
                return rslt;
            }
            // lstInstMtchEle collects facts dated in the current period and lstInstNonMtchEle
            // those dated in the previous period. Facts at any other date go into neither list and
            // are never reported by the "Current" or "Previous" branches.
            List<InstanceElement> lstInstMtchEle = new List<InstanceElement>();
            List<InstanceElement> lstInstNonMtchEle = new List<InstanceElement>();
            List<InstanceElement> InsElLst = insd.insEls.FindAll(x => x.elementId == elementId);
            if (InsElLst != null && InsElLst.Count > 0)
            {
                foreach (InstanceElement item in InsElLst)
                {
                    InstanceContext insCtx = new InstanceContext();
                    bool isAdded = false;
                    insCtx = insd.insCtxs.Find(x => x.contextRefId == item.contextRef);

                    // With dimensions honoured, a fact is kept only if its context fits at least
                    // one hypercube in dfElDims, and the loop stops at the first fit. An empty
                    // dfElDims therefore keeps no facts, so the "Current" and "Previous" branches
                    // produce nothing.
                    if (IsignoreDim == false)
                    {
                        BusinessRulesHelper helper = new BusinessRulesHelper();
                        bool isValidHypercube = false;
                        foreach (DefinitionElementDimension dim in dfElDims)
                        {
                             isValidHypercube = helper.CheckIfContextIsOfHypercube(insCtx, dim.DimensionHrefs, dim.TypedDimensionHrefs, elementId);
                            if (isValidHypercube == true)
                            {
                                break;
                            }
                        }
                        if (isValidHypercube)
                            isAdded = true;

                    }
                    else
                        isAdded = true;

                    if (isAdded)
                    {

                        // An instant context is matched on its single date. A duration context
                        // must match both start and end of a period, so a duration that ends on
                        // currentEndDate but starts elsewhere is dropped.
                        if (insCtx.IsInstant == true)
                        {
                            if (insCtx.InstanceDate == this.currentEndDate)
                            {
                                lstInstMtchEle.Add(item);
                            }
                            else if (insCtx.InstanceDate == this.previousEndDate)
                            {
                                lstInstNonMtchEle.Add(item);
                            }
                        }
                        else
                        {
                            if (insCtx.PeriodEndDate == this.currentEndDate && insCtx.PeriodStartDate == this.currentStartDate)
                            {
                                lstInstMtchEle.Add(item);
                            }
                            else if (insCtx.PeriodEndDate == this.previousEndDate && insCtx.PeriodStartDate == this.previousStartDate)
                            {
                                lstInstNonMtchEle.Add(item);
                            }
                        }
                    }
                }
            }

            // Each current fact must have a previous-period fact in one of the contexts related to
            // its own. If no previous-period fact exists at all, every current fact fails.
            if (strTag == "Current")
            {
                if (lstInstMtchEle != null && lstInstMtchEle.Count > 0)
                {
                    foreach (InstanceElement item in lstInstMtchEle)
                    {
                        if (lstInstNonMtchEle != null && lstInstNonMtchEle.Count > 0)
                        {
                            BusinessRulesHelper helper = new BusinessRulesHelper();
                            // The candidate contexts come from GetRelatedContext with the flags
                            // used for the current direction. They are tried in order, and the
                            // first one that holds a previous-period fact ends the search.
                            List<InstanceContext> inscContexts = helper.GetRelatedContext(item.contextRef, insd, false, true, true);

                            List<InstanceElement> instElementFound = null;
                            foreach (InstanceContext insc in inscContexts)
                            {
                                instElementFound = null;
                                instElementFound = lstInstNonMtchEle.FindAll(x => x.contextRef == insc.contextRefId);
                                if (instElementFound != null && instElementFound.Count > 0)
                                {
                                    break;
                                }
                            }
                            // Example: current facts in C1 and C2, and one previous fact whose
                            // context is related only to C1. C1 finds it and passes, while C2
                            // finds nothing and gets a false result. An empty candidate list
                            // leaves instElementFound null, which also counts as a failure.
                            if (instElementFound == null || instElementFound.Count <= 0)
                            {
                                BusinessRuleResult BLRslt = new BusinessRuleResult();
                                BLRslt.IfelementId = elementId;
                                BLRslt.elementContext = item.contextRef;
                                BLRslt.ruleResult = false;
                                rslt.Add(BLRslt);

                            }

                        }
                        else
                        {
                            BusinessRuleResult BLRslt = new BusinessRuleResult();
                            BLRslt.IfelementId = elementId;
                            BLRslt.elementContext = item.contextRef;
                            BLRslt.ruleResult = false;
                            rslt.Add(BLRslt);
                        }

                    }
                }
            }
            else if (strTag == "Previous")
            {
                // Mirror of the "Current" branch. Each previous-period fact needs a current-period
                // fact in a related context, and GetRelatedContext is called with the first two
                // flags swapped.
                if (lstInstNonMtchEle != null && lstInstNonMtchEle.Count > 0)
                {
                    foreach (InstanceElement item in lstInstNonMtchEle)
                    {
                        if (lstInstMtchEle != null && lstInstMtchEle.Count > 0)
                        {
                            BusinessRulesHelper helper = new BusinessRulesHelper();
                            List<InstanceContext> inscContexts = helper.GetRelatedContext(item.contextRef, insd, true, false, true);

                            List<InstanceElement> instElementFound = null;
                            foreach (InstanceContext insc in inscContexts)
                            {
                                instElementFound = null;
                                instElementFound = lstInstMtchEle.FindAll(x => x.contextRef == insc.contextRefId);
                                if (instElementFound != null && instElementFound.Count > 0)
                                {
                                    break;
                                }
                            }

                            if (instElementFound == null || instElementFound.Count <= 0)
                            {
                                BusinessRuleResult BLRslt = new BusinessRuleResult();
                                BLRslt.IfelementId = elementId;
                                BLRslt.elementContext = item.contextRef ;
                                BLRslt.ruleResult = false;
                                rslt.Add(BLRslt);

                            }

                        }
                        else
                        {
                            // With no current-period facts at all, every previous fact fails. As
                            // in the "Current" branch, RuleType is left unset on these results.
                            BusinessRuleResult BLRslt = new BusinessRuleResult();
                            BLRslt.IfelementId = elementId;
                            BLRslt.elementContext = item.contextRef;
                            BLRslt.ruleResult = false;
                            rslt.Add(BLRslt);
                        }

                    }
                }
            }
            else
            {
                // Any other tag yields exactly one result with context "Any". It is true when the
                // element has at least one fact, counted before the dimension and date filters,
                // and false otherwise.
                BusinessRuleResult BLRslt = new BusinessRuleResult();
                BLRslt.RuleType = ruleType;
                BLRslt.IfelementId = elementId;
                BLRslt.elementContext = "Any";
                if (InsElLst != null && InsElLst.Count > 0)
                {
                    BLRslt.ruleResult = true;
                }
                else
                {
                    BLRslt.ruleResult = false;
                }
                rslt.Add(BLRslt);
            }

            return rslt;
        }

        /// <summary>
        /// Splits the element's facts by whether their context carries the configured consolidated
        /// nature member. It reports "Group" facts (without the member) that lack a same-context
        /// fact with the member, or "Company" facts (with it) that lack one without it. Any other
        /// strTag returns an empty list. All failures are tagged RuleType "ComparitiveELR".
        /// </summary>
        private List<BusinessRuleResult> ElementGroupCompanyMatching(string strTag, string elementId, InstanceData insd, bool IsignoreDim, bool forAllDates )
        {
            List<BusinessRuleResult> rslt = new List<BusinessRuleResult>();
            List<InstanceElement> lstInstMtchEle = new List<InstanceElement>();
            List<InstanceElement> lstInstNonMtchEle = new List<InstanceElement>();
            // NatureOfReportConsolidated must contain at least three ':'-separated parts. Part 1
            // is compared to a member's dimension id and part 2 to its domain id; for "a:dim:mem"
            // they are "dim" and "mem".
            string natureOfReportNamespace = CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':')[1];
            string natureOfReportValue = CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':')[2];
            List<InstanceElement> insElCollection = insd.insEls.FindAll(x => x.elementId == elementId);
            List<InstanceElement> filteredInstElColl = new List<InstanceElement>();

            // With dimensions honoured, a fact is dropped if any explicit member of its context
            // has a dimension accepted by TypedMembers.isValidDim. Facts with no explicit members
            // are always kept.
            if (IsignoreDim == false)
            {
                if (insElCollection != null && insElCollection.Count>0 )
                 {
                    foreach (InstanceElement instEle in insElCollection )
                    {
                        InstanceContext instCtx = insd.insCtxs.Find(x => x.contextRefId == instEle.contextRef);

                        bool isValidDim = false;
                            foreach (ExplicitMember expMem in instCtx.explicitMembers)
                            {
                                if (TypedMembers.isValidDim(expMem.prefixDimension.ElementId()))
                                {
                                    isValidDim = true;
                                    break;
                                }
                            }
                            if (!isValidDim)
                            {
                                filteredInstElColl.Add(instEle);
                            }

                    }
                 }
            }
            else
            {
                filteredInstElColl = insElCollection;
            }


            if(filteredInstElColl != null && filteredInstElColl.Count> 0)
            {
                foreach (InstanceElement instEle in filteredInstElColl)
                {
                    bool isMacthed = false;
                    InstanceContext instCtx = insd.insCtxs.Find(x => x.contextRefId == instEle.contextRef);

                    // When forAllDates is false, only facts at the current or previous instant
                    // date, or in the exact current or previous duration, go on to the nature
                    // split. The rest are skipped.
                    if(!forAllDates)
                    {
                        isMacthed = false;

                        if (instCtx.IsInstant == true)
                        {
                            if (instCtx.InstanceDate == this.currentEndDate ||  instCtx.InstanceDate == this.previousEndDate)
                            {
                                isMacthed = true;
                            }

                        }
                        else if (instCtx.IsInstant == false)
                        {
                            if ((instCtx.PeriodStartDate == this.currentStartDate && instCtx.PeriodEndDate == this.currentEndDate) || (instCtx.PeriodStartDate == this.previousStartDate && instCtx.PeriodEndDate == this.previousEndDate))
                            {
                                isMacthed = true;
                            }
                        }
                        if (!isMacthed)
                            continue;
                    }

                    // lstInstMtchEle receives facts whose context lacks the nature member, and
                    // lstInstNonMtchEle receives those whose context has it.
                    bool isMatchingCondition = false;
                    foreach (ExplicitMember expMem in instCtx.explicitMembers)
                    {
                        if (expMem.prefixDimension.ElementId() == natureOfReportNamespace && expMem.prefixDomain.ElementId() == natureOfReportValue)
                        {
                            isMatchingCondition = true;
                            break;
                        }
                    }
                    if (!isMatchingCondition)
                    {
                        lstInstMtchEle.Add(instEle);
                    }
                    else
                    {
                        lstInstNonMtchEle.Add(instEle);
                    }

                }
            }

            // For "Group", every fact without the nature member needs a fact with it whose context
            // is otherwise identical. When no fact carries the member, every fact without it
            // fails.
            if (strTag == "Group")
            {
                if (lstInstMtchEle != null && lstInstMtchEle.Count > 0)
                {
                    foreach (InstanceElement instMtchEle in lstInstMtchEle)
                    {
                        if (lstInstNonMtchEle != null && lstInstNonMtchEle.Count > 0)
                        {
                            // The counterpart test compares full contexts, including dates and the
                            // remaining explicit members, rather than contextRef strings.
                            List<InstanceElement> instElementFound = lstInstNonMtchEle.FindAll(x => IsSameContextIgnoringNature(insd, x.contextRef, instMtchEle.contextRef, natureOfReportNamespace, natureOfReportValue));

                            if (instElementFound == null || instElementFound.Count <= 0)
                            {
                                BusinessRuleResult BLRslt = new BusinessRuleResult();
                                BLRslt.IfelementId = elementId;
                                BLRslt.elementContext = instMtchEle.contextRef;
                                BLRslt.RuleType = "ComparitiveELR";
                                BLRslt.ruleResult = false;
                                rslt.Add(BLRslt);

                            }

                        }
                        else
                        {
                            BusinessRuleResult BLRslt = new BusinessRuleResult();
                            BLRslt.IfelementId = elementId;
                            BLRslt.elementContext = instMtchEle.contextRef;
                            BLRslt.RuleType = "ComparitiveELR";
                            BLRslt.ruleResult = false;
                            rslt.Add(BLRslt);
                        }

                    }
                }
            }
            else if (strTag == "Company")
            {
                // For "Company", every fact with the nature member needs an otherwise identical
                // context without it. The loop variable here walks the facts that carry the
                // member.
                if (lstInstNonMtchEle != null && lstInstNonMtchEle.Count > 0)
                {
                    foreach (InstanceElement instMtchEle in lstInstNonMtchEle)
                    {
                        if (lstInstMtchEle != null && lstInstMtchEle.Count > 0)
                        {
                            List<InstanceElement> instElementFound = lstInstMtchEle.FindAll(x => IsSameContextIgnoringNature(insd, x.contextRef, instMtchEle.contextRef, natureOfReportNamespace, natureOfReportValue));
                            if (instElementFound == null || instElementFound.Count <= 0)
                            {
                                BusinessRuleResult BLRslt = new BusinessRuleResult();
                                BLRslt.IfelementId = elementId;
                                BLRslt.elementContext = instMtchEle.contextRef;
                                BLRslt.RuleType = "ComparitiveELR";
                                BLRslt.ruleResult = false;
                                rslt.Add(BLRslt);

                            }

                        }
                        else
                        {
                            BusinessRuleResult BLRslt = new BusinessRuleResult();
                            BLRslt.IfelementId = elementId;
                            BLRslt.elementContext = instMtchEle.contextRef;
                            BLRslt.RuleType = "ComparitiveELR";
                            BLRslt.ruleResult = false;
                            rslt.Add(BLRslt);
                        }

                    }
                }

            }

            return rslt;
        }

        /// <summary>
        /// Returns true when both contexts exist, are of the same kind (instant or duration) with
        /// equal dates, and carry the same explicit members once the nature member is removed. Only
        /// explicit members are compared.
        /// </summary>
        private bool IsSameContextIgnoringNature(InstanceData insd, string ctxRefA, string ctxRefB, string natureDim, string natureVal)
        {
            InstanceContext a = insd.insCtxs.Find(x => x.contextRefId == ctxRefA);
            InstanceContext b = insd.insCtxs.Find(x => x.contextRefId == ctxRefB);
            if (a == null || b == null || a.IsInstant != b.IsInstant) return false;
            if (a.IsInstant == true ? a.InstanceDate != b.InstanceDate : (a.PeriodStartDate != b.PeriodStartDate || a.PeriodEndDate != b.PeriodEndDate)) return false;
            // Each context becomes a sorted list of "dimension|domain" strings, excluding the
            // nature pair, so member order does not matter but duplicates do. Example: A has
            // {nature, seg|X} and B has {seg|X}; both become ["seg|X"], so the result is true.
            Func<InstanceContext, List<string>> keys = c => c.explicitMembers.Cast<ExplicitMember>().Where(m => !(m.prefixDimension.ElementId() == natureDim && m.prefixDomain.ElementId() == natureVal)).Select(m => m.prefixDimension.ElementId() + "|" + m.prefixDomain.ElementId()).OrderBy(k => k).ToList();
            return keys(a).SequenceEqual(keys(b));
        }

        /// <summary>
        /// Reports restated and reported facts of mandatory elements, giving at most one false
        /// result for each of the two groups. Facts whose context carries the nature member form
        /// the reported group, and the rest form the restated group. strTag does not change the
        /// outcome.
        /// </summary>
        private List<BusinessRuleResult> ElementRestatedMatching(string strTag, string elementId, InstanceData insd,  bool IsignoreDim)
        {
            List<BusinessRuleResult> result = new List<BusinessRuleResult>();
            List<InstanceElement> lstRestatedInstances = new List<InstanceElement>();
            List<InstanceElement> lstReportedInstances = new List<InstanceElement>();
            // Only elements whose href, looked up in the taxonomy, appears in
            // CommonData._MANDATORYELEMENT are checked; a null href returns the empty list.
            string href = txm.GetHrefById(elementId);

            if (href == null || !CommonData._MANDATORYELEMENT.Contains(href)) { return result; }

            string natureOfReportNamespace = CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':')[1];
            string natureOfReportValue = CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':')[2];
            List<InstanceElement> insElCollection = insd.insEls.FindAll(x => x.elementId == elementId);
            List<InstanceElement> filteredInstElColl = new List<InstanceElement>();

            // Uses the same dimension filter as ElementGroupCompanyMatching: facts whose context
            // has a TypedMembers-accepted dimension are left out when dimensions are honoured.
            if (IsignoreDim == false)
            {
                if (insElCollection != null && insElCollection.Count > 0)
                {
                    foreach (InstanceElement instEle in insElCollection)
                    {
                        InstanceContext instCtx = insd.insCtxs.Find(x => x.contextRefId == instEle.contextRef);
                        bool isValidDim = false;
                        foreach (ExplicitMember expMem in instCtx.explicitMembers)
                        {
                            if (TypedMembers.isValidDim(expMem.prefixDimension.ElementId()))
                            {
                                isValidDim = true;
                                break;
                            }
                        }
                        if (!isValidDim)
                        {
                            filteredInstElColl.Add(instEle);
                        }
                    }
                }
            }
            else
            {
                filteredInstElColl = insElCollection;
            }


            if (filteredInstElColl != null && filteredInstElColl.Count > 0)
            {
                foreach (InstanceElement instEle in filteredInstElColl)
                {
                    InstanceContext instCtx = insd.insCtxs.Find(x => x.contextRefId == instEle.contextRef);
                        bool isMatchingCondition = false;
                        foreach (ExplicitMember expMem in instCtx.explicitMembers)
                        {
                            if (expMem.prefixDimension.ElementId() == natureOfReportNamespace && expMem.prefixDomain.ElementId() == natureOfReportValue)
                            {
                                isMatchingCondition = true;
                                break;
                            }
                        }
                        if (isMatchingCondition)
                        {
                            lstReportedInstances .Add(instEle);
                        }
                        else
                        {
                            lstRestatedInstances.Add(instEle);
                        }
                        
                    

                }
            }



            // Each restated fact is sorted into current, previous or other-date buckets by the
            // same date tests used above, and each bucket keeps only the last contextRef seen. The
            // three flags record which buckets were filled.
            if (lstRestatedInstances != null && lstRestatedInstances.Count > 0)
            {
                bool isCurrentDate = false;
                bool isPreviousDate = false;
                bool isCurrentAndPreDate = false;
                string restateCntxtRef = string.Empty;
                string currentDtRestAttCntxtRef = string.Empty;
                string prevDtRestAttCntxtRef = string.Empty;
                string curntPrvDtRstCntRef = string.Empty;


                foreach (InstanceElement instEle in lstRestatedInstances)
                {
                    InstanceContext insCtx = insd.insCtxs.Find(x => x.contextRefId == instEle.contextRef);
                    if (insCtx.IsInstant == true)
                    {
                        if (insCtx.InstanceDate == this.currentEndDate)
                        {
                            currentDtRestAttCntxtRef = instEle.contextRef;
                            isCurrentDate = true;
                        }
                        else if (insCtx.InstanceDate == this.previousEndDate)
                        {
                            prevDtRestAttCntxtRef = instEle.contextRef;
                            isPreviousDate = true;
                        }
                        else
                        {
                            curntPrvDtRstCntRef = instEle.contextRef;
                            isCurrentAndPreDate = true;
                        }
                    }
                    else
                    {
                        if (insCtx.PeriodEndDate == this.currentEndDate && insCtx.PeriodStartDate == this.currentStartDate)
                        {
                            currentDtRestAttCntxtRef = instEle.contextRef;
                            isCurrentDate = true;
                        }
                        else if (insCtx.PeriodEndDate == this.previousEndDate && insCtx.PeriodStartDate == this.previousStartDate)
                        {
                            prevDtRestAttCntxtRef = instEle.contextRef;
                            isPreviousDate = true;
                        }
                        else
                        {
                            curntPrvDtRstCntRef = instEle.contextRef;
                            isCurrentAndPreDate = true;
                        }
                    }

                    restateCntxtRef = instEle.contextRef;

                }

                // One failure is emitted unless the group has current and other-date facts but no
                // previous fact. The reported context is picked in priority order current, then
                // previous, then other. Example: facts at the current and previous dates report
                // the current context, and a lone previous fact reports its own context.
                if (!(isCurrentAndPreDate == true && isCurrentDate == true && isPreviousDate == false))
                {
                    if (isCurrentDate == true)
                    {
                        restateCntxtRef = currentDtRestAttCntxtRef;

                    }
                    else if (isPreviousDate == true)
                    {

                        restateCntxtRef = prevDtRestAttCntxtRef;
                    }
                    else
                    {
                        restateCntxtRef = curntPrvDtRstCntRef;
                    }


                    BusinessRuleResult BLRslt = new BusinessRuleResult();
                    BLRslt.IfelementId = elementId;
                    BLRslt.elementContext = restateCntxtRef;
                    BLRslt.ruleResult = false;
                    result.Add(BLRslt);
                }

            }

            // The reported group is evaluated independently with the same bucket and priority
            // rules, so an element can get two results, one per group.
            if (lstReportedInstances != null && lstReportedInstances.Count > 0)
            {
                bool isCurrentDate = false;
                bool isPreviousDate = false;
                bool isCurrentAndPreDate = false;
                string restateCntxtRef = string.Empty;
                string currentDtRestAttCntxtRef = string.Empty;
                string prevDtRestAttCntxtRef = string.Empty;
                string curntPrvDtRstCntRef = string.Empty;



                foreach (InstanceElement instEle in lstReportedInstances)
                {
                    InstanceContext insCtx = insd.insCtxs.Find(x => x.contextRefId == instEle.contextRef);
                    if (insCtx.IsInstant == true)
                    {
                        if (insCtx.InstanceDate == this.currentEndDate)
                        {
                            currentDtRestAttCntxtRef = instEle.contextRef;
                            isCurrentDate = true;
                        }
                        else if (insCtx.InstanceDate == this.previousEndDate)
                        {
                            prevDtRestAttCntxtRef = instEle.contextRef;
                            isPreviousDate = true;
                        }
                        else
                        {
                            curntPrvDtRstCntRef = instEle.contextRef;
                            isCurrentAndPreDate = true;
                        }
                    }
                    else
                    {
                        if (insCtx.PeriodEndDate == this.currentEndDate && insCtx.PeriodStartDate == this.currentStartDate)
                        {
                            currentDtRestAttCntxtRef = instEle.contextRef;
                            isCurrentDate = true;
                        }
                        else if (insCtx.PeriodEndDate == this.previousEndDate && insCtx.PeriodStartDate == this.previousStartDate)
                        {
                            prevDtRestAttCntxtRef = instEle.contextRef;
                            isPreviousDate = true;
                        }
                        else
                        {
                            curntPrvDtRstCntRef = instEle.contextRef;
                            isCurrentAndPreDate = true;
                        }
                    }

                }

                // Example: reported facts only at a date outside both periods fill just the other
                // bucket, so the result carries the last such contextRef.
                if (!(isCurrentAndPreDate == true && isCurrentDate == true && isPreviousDate == false))
                {
                    if (isCurrentDate == true)
                    {
                        restateCntxtRef = currentDtRestAttCntxtRef;

                    }
                    else if (isPreviousDate == true)
                    {

                        restateCntxtRef = prevDtRestAttCntxtRef;
                    }
                    else
                    {
                        restateCntxtRef = curntPrvDtRstCntRef;
                    }


                    BusinessRuleResult BLRslt = new BusinessRuleResult();
                    BLRslt.IfelementId = elementId;
                    BLRslt.elementContext = restateCntxtRef;
                    BLRslt.ruleResult = false;
                    result.Add(BLRslt);
                }

            }

            lstRestatedInstances = null;
            lstReportedInstances = null;
            filteredInstElColl = null;
            return result;
        }
    }
}
