/*
 * Loads auto-exemption rules from AutoExemptBusinessRules.xml in the settings folder into static
 * lists, then uses them to mark individual error links as not applicable.
 * ReadAutoExemptRulesFromXML builds one rule object per AutoExemption element, and records which
 * display rule IDs carry company-to-group exemptions. An evaluator instance, built with the
 * instance data and the current and previous period dates, calls SetAutoExemptLinks for each
 * error. That method reads the static lists and matches each link's context to those dates, so the
 * XML has to be loaded first. Matching links get a bracketed "NOT APPLICABLE" prefix on their
 * display text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using TaxonomyLoader;
using System.Linq;


namespace braroMex.braroMexCore.Classes
{
    public class AutoExemptRule
    {
        /// <summary>
        /// Shared by all instances and filled once by ReadAutoExemptRulesFromXML; each entry comes
        /// from the private constructor and holds only parsed XML data.
        /// </summary>
        private static List<AutoExemptRule> m_autoExemptRuleList = null;
        /// <summary>
        /// Distinct display rule IDs of every rule that has at least one
        /// ApplyCompanyToGroupExemption element; used as a fast pre-filter during company-to-group
        /// transitions.
        /// </summary>
        private static List<string> m_compToGrpRuleIDs = null;

        private List<String> m_dispRuleIDs = null;
        private List<PreviousFilingExemption> m_PrvFilingExemptList = null;
        private List<CompanyGroupExemption> m_CompanyGroupExemptList = null;
        /// <summary>
        /// Instance data whose contexts are looked up by id for each error link; set only by the
        /// public constructor.
        /// </summary>
        private        InstanceData insd = null;
        /// <summary>
        /// The four period dates are compared for exact equality with context dates, so a context
        /// matches only when its period lines up exactly with the current or previous period.
        /// </summary>
        private DateTime currentStartDate = DateTime.MinValue;
        private DateTime currentEndDate = DateTime.MinValue;
        private DateTime previousStartDate = DateTime.MinValue;
        private DateTime previousEndDate = DateTime.MinValue;

        private static List<AutoExemptRule> autoExemptRuleList
        {
            get => m_autoExemptRuleList;
            set => m_autoExemptRuleList = value;
        }

        private static List<string> compToGrpRuleIDs
        {
            get => m_compToGrpRuleIDs;
            set => m_compToGrpRuleIDs = value;
        }

        public List<String> DispRuleIDs
        {
            get => m_dispRuleIDs;
            set => m_dispRuleIDs = value;
        }

        public List<PreviousFilingExemption> prevFilingExemptList
        {
            get => m_PrvFilingExemptList;
            set => m_PrvFilingExemptList = value;
        }

        public List<CompanyGroupExemption> companyGroupExemptList
        {
            get => m_CompanyGroupExemptList;
            set => m_CompanyGroupExemptList = value;
        }

        /// <summary>
        /// Used only by the XML loader, so rule objects get empty lists but no instance data and
        /// MinValue dates.
        /// </summary>
        private AutoExemptRule()
        {
            this.DispRuleIDs = new List<string>();
            this.prevFilingExemptList = new List<PreviousFilingExemption>();
            this.companyGroupExemptList = new List<CompanyGroupExemption>();

        }

        /// <summary>
        /// Evaluator instance: its own rule lists stay null because evaluation reads rules from the
        /// static list, not from this object.
        /// </summary>
        public AutoExemptRule(InstanceData _insd, DateTime currStDt, DateTime currEndDt, DateTime prevStDt, DateTime prevEndDt)
        {
            insd = _insd;
            this.currentStartDate = currStDt;
            this.currentEndDate = currEndDt;
            this.previousStartDate = prevStDt;
            this.previousEndDate = prevEndDt;
        }

        public static void ReadAutoExemptRulesFromXML()
        {
            // Returns early once rules are loaded; if the file held no AutoExemption elements the
            // list stays empty, so every call parses the file again.
            if (null != autoExemptRuleList && autoExemptRuleList.Count > 0)
            {
                return;
            }
            // When the file is absent the static lists are left as they were, which is null before
            // the first successful load.
            if (File.Exists(CommonData.FolderSettingsPath + "AutoExemptBusinessRules.xml"))
            {
                autoExemptRuleList = new List<AutoExemptRule>();
                compToGrpRuleIDs = new List<string>();
                XDocument xDoc = XDocument.Load(CommonData.FolderSettingsPath + "AutoExemptBusinessRules.xml");
                foreach (XElement xEle in xDoc.Root.Elements("AutoExemption"))
                {
                    AutoExemptRule autoExemptRule = new AutoExemptRule();

                    // A value such as "R1|R2" becomes ["R1", "R2"], so one rule can cover several
                    // display IDs.
                    autoExemptRule.DispRuleIDs = xEle.Attribute("DispRuleID").Value.Split('|').ToList();

                    foreach (XElement prevFilingExemption in xEle.Elements("ApplyPreviousFilingExemption"))
                    {
                        PreviousFilingExemption previousFilingExemption = new PreviousFilingExemption();
                        previousFilingExemption.ElrPartList = prevFilingExemption.Attribute("ELRPart").Value.Split('|').ToList();
                        // The skip flags are optional attributes; when one is absent the flag
                        // keeps its default of false.
                        if (prevFilingExemption.Attribute("IsCurrentSkip") != null)
                        {
                            previousFilingExemption.isCurrentSkip = Convert.ToBoolean(prevFilingExemption.Attribute("IsCurrentSkip").Value);
                        }
                        if (prevFilingExemption.Attribute("IsPriorSkip") != null)
                        {
                            previousFilingExemption.isPriorSkip = Convert.ToBoolean(prevFilingExemption.Attribute("IsPriorSkip").Value);
                        }
                        autoExemptRule.prevFilingExemptList.Add(previousFilingExemption);
                    }

                    foreach (XElement cmpToGrpExemption in xEle.Elements("ApplyCompanyToGroupExemption"))
                    {
                        CompanyGroupExemption companyGroupExemption = new CompanyGroupExemption();
                        companyGroupExemption.ElrPartList = cmpToGrpExemption.Attribute("ELRPart").Value.Split('|').ToList();
                        if (cmpToGrpExemption.Attribute("IsGroupCurrentSkip") != null)
                        {
                            companyGroupExemption.isGroupCurrentSkip = Convert.ToBoolean(cmpToGrpExemption.Attribute("IsGroupCurrentSkip").Value);
                        }
                        if (cmpToGrpExemption.Attribute("IsCompanyPriorSkip") != null)
                        {
                            companyGroupExemption.isCompanyPriorSkip = Convert.ToBoolean(cmpToGrpExemption.Attribute("IsCompanyPriorSkip").Value);
                        }
                        // Every display ID of the rule is registered once; the Contains check
                        // keeps the list free of duplicates when several rules or elements share
                        // an ID.
                        foreach (string dispRule in autoExemptRule.DispRuleIDs)
                        {
                            if (!compToGrpRuleIDs.Contains(dispRule))
                            {
                                compToGrpRuleIDs.Add(dispRule);
                            }
                        }
                        autoExemptRule.companyGroupExemptList.Add(companyGroupExemption);
                    }
                    autoExemptRuleList.Add(autoExemptRule);
                }
            }
        }

        /// <summary>
        /// Returns the same error object, with matching links' display text changed in place; the
        /// list of prior-filing rule IDs must not be null.
        /// </summary>
        public ErrorsToDisplay SetAutoExemptLinks(ErrorsToDisplay errToFindisp, bool isCompanyGroupTransition, List<string> priorFilingExemptedRuleIDs)
        {
            // Leaves the error untouched unless it is a company-to-group transition for a
            // registered ID, or the ID has a prior-filing exemption.
            if (!(isCompanyGroupTransition && compToGrpRuleIDs.Contains(errToFindisp.dispRuleId))
                && !(priorFilingExemptedRuleIDs.Count > 0 && priorFilingExemptedRuleIDs.Contains(errToFindisp.dispRuleId)))
            {
                return errToFindisp;
            }
            
            // Collects every loaded rule that lists this display ID; a link's flags can be set by
            // any of them.
            List<AutoExemptRule> rulesToProcess = autoExemptRuleList.FindAll(p => p.DispRuleIDs.Contains(errToFindisp.dispRuleId));

            for (int linkcount = 0; linkcount < errToFindisp.lstEleLink.Count; linkcount++)
            {
                string elrPartInLink = errToFindisp.lstEleLink[linkcount].elrPartName;
                // Flags are reset for each link, so every link is judged on its own context.
                bool isSwitchedToConsolidated = false;
                bool priorRuleIdApplicable = false;

                foreach (AutoExemptRule item in rulesToProcess)
                {
                    // Links with no context id, or with an id not found in the instance, are
                    // skipped for every rule and keep their text.
                    if (string.IsNullOrEmpty(errToFindisp.lstEleLink[linkcount].linkelementContext))
                    {
                        continue;
                    }
                    InstanceContext foundCtx = insd.insCtxs.Find(p => p.Id == errToFindisp.lstEleLink[linkcount].linkelementContext);
                    if (foundCtx == null)
                    {
                        continue;
                    }
                    if (isCompanyGroupTransition && item.companyGroupExemptList.Count > 0)
                    {
                        foreach (CompanyGroupExemption exemptRuleItem in item.companyGroupExemptList)
                        {
                            // "ALL" as the first part name makes the exemption apply to every ELR
                            // part.
                            if (exemptRuleItem.ElrPartList.Contains(elrPartInLink) || exemptRuleItem.ElrPartList[0] == "ALL")
                            {
                                // Group-current skip: the context has no member for the
                                // consolidated dimension, and its period is the current one (end
                                // date for instants, start and end for durations).
                                if (exemptRuleItem.isGroupCurrentSkip 
                                    && foundCtx.explicitMembers.Find(p => p.DimensionId == InstanceContext.ConsolidatedDimensionId) == null 
                                    && ((foundCtx.IsInstant && foundCtx.InstanceDate == currentEndDate) 
                                    || (!foundCtx.IsInstant && foundCtx.PeriodEndDate == currentEndDate && foundCtx.PeriodStartDate == currentStartDate)))
                                {
                                    isSwitchedToConsolidated = true;
                                }
                                // Company-prior skip is the reverse case: the context carries the
                                // consolidated dimension member and its period is the previous
                                // one.
                                if (exemptRuleItem.isCompanyPriorSkip
                                    && foundCtx.explicitMembers.Find(p => p.DimensionId == InstanceContext.ConsolidatedDimensionId) != null
                                    && ((foundCtx.IsInstant && foundCtx.InstanceDate == previousEndDate) 
                                    || (!foundCtx.IsInstant && foundCtx.PeriodEndDate == previousEndDate && foundCtx.PeriodStartDate == previousStartDate)))
                                {
                                    isSwitchedToConsolidated = true;
                                }
                            }
                        }
                    }
                    // Prior-filing exemptions need the ID in the prior-filing list, even when the
                    // error got past the first check only through a company-to-group transition.
                    if (item.prevFilingExemptList.Count > 0 && priorFilingExemptedRuleIDs.Contains(errToFindisp.dispRuleId))
                    {
                        foreach (PreviousFilingExemption exemptionItem in item.prevFilingExemptList)
                        {
                            if (exemptionItem.ElrPartList.Contains(elrPartInLink) || exemptionItem.ElrPartList[0] =="ALL")
                            {
                                if (exemptionItem.isCurrentSkip 
                                    && ((foundCtx.IsInstant && foundCtx.InstanceDate == currentEndDate) 
                                    || (!foundCtx.IsInstant && foundCtx.PeriodStartDate == currentStartDate && foundCtx.PeriodEndDate == currentEndDate)))
                                {
                                    priorRuleIdApplicable = true;
                                }
                                if (exemptionItem.isPriorSkip 
                                    && ((foundCtx.IsInstant && foundCtx.InstanceDate == previousEndDate) 
                                    || (!foundCtx.IsInstant && foundCtx.PeriodStartDate == previousStartDate && foundCtx.PeriodEndDate == previousEndDate)))
                                {
                                    priorRuleIdApplicable = true;
                                }
                            }
                        }
                    }
                    // Once both flags are set, later rules cannot change the result, so the
                    // remaining rules are skipped.
                    if (isSwitchedToConsolidated && priorRuleIdApplicable)
                    {
                        break;
                    }
                }

                // With both flags set the prefix is "[ NOT APPLICABLE  (company switched to
                // consolidated)  (exemption already granted for prior year values)  ] " followed
                // by the original text; each call adds the prefix again, so call this only once
                // per error.
                if (isSwitchedToConsolidated || priorRuleIdApplicable)
                {
                    string applicableTextStart = "[ NOT APPLICABLE ";
                    string applicableTextSwitched = !isSwitchedToConsolidated ? string.Empty : " (company switched to consolidated) ";
                    string applicableTextprior = !priorRuleIdApplicable ? string.Empty : " (exemption already granted for prior year values) ";
                    string applicableTextEnd = " ] ";
                    string appicableText = applicableTextStart + applicableTextSwitched + applicableTextprior + applicableTextEnd;
                    errToFindisp.lstEleLink[linkcount].linkTextToDisp = appicableText + errToFindisp.lstEleLink[linkcount].linkTextToDisp;
                }
            }
            return errToFindisp;
        }
    }


    /// <summary>
    /// Holds one ApplyPreviousFilingExemption element: the ELR parts it covers and whether values
    /// from the current and the prior period are exempted.
    /// </summary>
    public class PreviousFilingExemption
    {
        private bool m_iscurrentSkip = false;
        private bool m_isiorSkip = false;

        private List<string> m_elrPartList = null;

        /// <summary>
        /// Gets or sets the current skip indicator.
        /// </summary>
        public bool isCurrentSkip
        {
            get => m_iscurrentSkip;
            set => m_iscurrentSkip = value;
        }

        /// <summary>
        /// Gets or sets the prior skip indicator.
        /// </summary>
        public bool isPriorSkip
        {
            get => m_isiorSkip;
            set => m_isiorSkip = value;
        }

        /// <summary>
        /// Gets or sets the ELR Part List.
        /// </summary>
        public List<string> ElrPartList
        {
            get => m_elrPartList;
            set => m_elrPartList = value;
        }

        public PreviousFilingExemption()
        {
            this.ElrPartList = new List<string>();
        }
    }

    /// <summary>
    /// Holds one ApplyCompanyToGroupExemption element: the ELR parts it covers, whether group
    /// values for the current period are exempted, and whether company values for the prior period
    /// are exempted.
    /// </summary>
    public class CompanyGroupExemption
    {
        private bool m_isGroupCurrentSkip = false;
        private bool m_isCompanyPriorSkip = false;

        private List<string> m_elrPartList = null;

        /// <summary>
        /// Gets or sets the current skip indicator.
        /// </summary>
        public bool isGroupCurrentSkip
        {
            get => m_isGroupCurrentSkip;
            set => m_isGroupCurrentSkip = value;
        }

        /// <summary>
        /// Gets or sets the prior skip indicator.
        /// </summary>
        public bool isCompanyPriorSkip
        {
            get => m_isCompanyPriorSkip;
            set => m_isCompanyPriorSkip = value;
        }

        /// <summary>
        /// Gets or sets the ELR Part List.
        /// </summary>
        public List<string> ElrPartList
        {
            get => m_elrPartList;
            set => m_elrPartList = value;
        }

        public CompanyGroupExemption()
        {
            this.ElrPartList = new List<string>();
        }
    }
}
