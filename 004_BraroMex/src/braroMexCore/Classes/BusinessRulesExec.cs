/*
 * Runs each enabled business rule from the configured rule list against one instance and returns
 * the outcome as an XML result string. ValidateCustomBusinessRules first prepares shared state:
 * the optional serial-to-note document, the scale fields, the current and previous period dates,
 * and the extended presentation taxonomy. It then evaluates each enabled rule's precondition,
 * sends the rule to one custom or standard checker, and gathers one FinalBusinessRuleResult per
 * rule. GenerateBusinessOutputXml then turns those results into a Result element with one Rule
 * element per collected rule and one message element per failed check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using braroMex.IXVIVEL.Utility;
using System.Xml.Linq;
using TaxonomyLoader;
using System.Diagnostics;
using braroMex.IXVIVEL.Classes.Constant;
using System.IO;
using System.Web;
namespace braroMex.braroMexCore.Classes
{
    public partial class BusinessRulesExec
    {
        #region ValidateCustomBusinessRules

        /// <summary>
        /// srnoPath is loaded as the serial-to-note document only when its file name qualifies.
        /// Rules that need that document are silently left out of the output when it is absent.
        /// Errors inside a single rule are logged, and the loop moves on to the next rule.
        /// </summary>
        public StringBuilder ValidateCustomBusinessRules(InstanceData insd, string srnoPath)
        {
            // This full list does two jobs: it holds the rules to run, and it is also the lookup
            // table for preconditions further down, including rules that are disabled.
            List<BusinessRules> lstbusRules = GetBusinessRulesFromXml();

            XDocument serialToNoteDoc = null;
            if (serialToNoteDoc == null)
            {
                string fileName = string.Empty;
                // The extension is dropped and the name is lowercased before the suffix test, so
                // only the bare file name decides whether the document is loaded. Any other path
                // leaves serialToNoteDoc null.
                fileName = Path.GetFileNameWithoutExtension(srnoPath);//to identify no serial to note file.
                if (fileName.ToLower().EndsWith(PriorYearData.SerialNotesWrod))
                {
                    // A null serialToNoteDoc later makes the CUSTOM11, CUSTOM12 and CUSTOM4 rules
                    // skip themselves entirely.
                    serialToNoteDoc = XDocument.Load(srnoPath);
                }
            }

            // Scales and the instance scale are stored in instance fields, not locals, so they are
            // set before any rule in the loop below runs.
            m_scales = ScaleDetails.GetScales();
            scale = GetInstanceScale(insd);

            //Get startdate and enddate
            currentStartDate = GetPlaceholderValue.GlobalCurrentStartDate();
            // The four period boundaries are also written to fields ahead of rule evaluation, from
            // the global placeholder values.
            currentEndDate = GetPlaceholderValue.GlobalCurrentEndDate();
            previousStartDate = GetPlaceholderValue.GlobalPreviousStartDate();
            previousEndDate = GetPlaceholderValue.GlobalPreviousEndDate();

            //ReSharper disable RedundantAssignment
            var presentationFilePath = string.Empty;
            //ReSharper restore RedundantAssignment

            presentationFilePath = string.Empty;
            // Only the top level of the temp instance folder is searched. If several files end in
            // "_pre.xml", the first one that GetFiles returns wins, and .NET does not guarantee
            // that order.
            DirectoryInfo d = new DirectoryInfo(TempFolderPath.GetTempInstanceFolderPath());
            FileInfo[] Files = d.GetFiles();
            foreach (FileInfo file in Files)
            {
                if (file.FullName.EndsWith("_pre.xml"))
                {
                    presentationFilePath = file.FullName;
                    break;
                }
            }
            // With no presentation linkbase found, the extension taxonomy is reset to blank, so no
            // presentation from an earlier run is left loaded.
            if (presentationFilePath == string.Empty)
            {
                LoadExtensionTaxonomy.SetBlank();
            }
            else
                LoadExtensionTaxonomy.LoadExtendedPresentation(presentationFilePath);


            // This empty builder is replaced by the generated XML at the end.
            StringBuilder returnString = new StringBuilder();
            List<FinalBusinessRuleResult> lstFinalResult = new List<FinalBusinessRuleResult>();

            if (lstbusRules != null && lstbusRules.Count > 0)
            {
                #region For each Business rule Element

                List<BusinessRules> lstBusRuleEle = lstbusRules.FindAll(r => r.IsRuleEnabled);
                if (lstBusRuleEle != null && lstBusRuleEle.Count > 0)
                {
                    foreach (BusinessRules busRuleEle in lstBusRuleEle)
                    {
                        FinalBusinessRuleResult finalResult = new FinalBusinessRuleResult();
                        List<BusinessRuleResult> lstRuleResult = new List<BusinessRuleResult>();
                        #region Validating the Precondition First

                        // This defaults to true, so a rule runs when it has no preConId or when
                        // its preConId matches no rule.
                        bool preConResult = true;
                        try
                        {
                            if (busRuleEle.preConId != null && busRuleEle.preConId != string.Empty)
                            {


                                // A precondition is just another rule, found by ruleId. Find
                                // returns the first match, so when ruleIds are duplicated, only
                                // the earliest one is used.
                                BusinessRules preCondEle = lstbusRules.Find(r => r.ruleId == busRuleEle.preConId);//precondid and pecondid should be same
                                if (preCondEle != null)
                                {
                                    preConResult = ExecutePrecondition(preCondEle, insd);
                                }
                            }
                            if (preConResult)
                            {
                                // A non-empty custRuleVal sends the rule to the hard-coded custom
                                // checks. Otherwise the rule's lists decide the standard check.
                                if (busRuleEle.custRuleVal != null && busRuleEle.custRuleVal != string.Empty)
                                {
                                    // The version test ignores case, but the lookup below matches
                                    // Rule_version exactly against custRuleVal. For example,
                                    // "custom11" passes the test, yet it finds only an entry whose
                                    // Rule_version is "custom11".
                                    if (busRuleEle.custRuleVal.ToUpper() == "CUSTOM11" || busRuleEle.custRuleVal.ToUpper() == "CUSTOM12")
                                    {
                                        CustomRule custRuleEle = busRuleEle.lstCustRule.Find(r => r.Rule_version == busRuleEle.custRuleVal);
                                        if (serialToNoteDoc == null)
                                        {
                                            // This continue skips the lines that record
                                            // finalResult, so this rule gets no Rule element at
                                            // all in the output, not even an empty one.
                                            continue;
                                        }
                                        if (custRuleEle != null)
                                        {
                                            // ELR_Part must be non-empty. It names the extended
                                            // link role whose serial-to-note entries are checked.
                                            if (custRuleEle.ELR_Part != null && custRuleEle.ELR_Part != string.Empty)//lstCustRule[0].ELR_Part No need to change based on custom rules
                                            {
                                                // The custom version is passed on so that one
                                                // checker can serve both CUSTOM11 and CUSTOM12.
                                                List<BusinessRuleResult> lstDetail = CheckSerialToNotesandTextblock(custRuleEle.ELR_Part, insd, serialToNoteDoc, busRuleEle.custRuleVal);
                                                if (lstDetail.Count > 0)
                                                {
                                                    lstRuleResult.AddRange(lstDetail);

                                                }
                                            }
                                        }

                                    }
                                    else
                                        if (busRuleEle.custRuleVal.ToUpper() == "CUSTOM3")
                                        {
                                            // Here the lookup uses the literal "Custom3", so any
                                            // casing of the custRuleVal value finds the entry
                                            // whose Rule_version is exactly "Custom3".
                                            CustomRule custRuleEle = busRuleEle.lstCustRule.Find(r => r.Rule_version == "Custom3");

                                            if (custRuleEle != null)
                                            {
                                                if (custRuleEle.ELR_Part != null && custRuleEle.ELR_Part != string.Empty)//lstCustRule[0].ELR_Part No need to change based on custom rules
                                                {
                                                    // This check needs only the instance, so it runs
                                                    // even when no serial-to-note document was loaded.
                                                    List<BusinessRuleResult> lstDetail = CheckCompanyOnlyInConsolidated(custRuleEle.ELR_Part, insd);
                                                    if (lstDetail.Count > 0)
                                                    {
                                                        lstRuleResult.AddRange(lstDetail);

                                                    }
                                                }
                                            }

                                        }
                                        else
                                            if (busRuleEle.custRuleVal.ToUpper() == "CUSTOM4")
                                            {
                                                CustomRule custRuleEle = busRuleEle.lstCustRule.Find(r => r.Rule_version == "Custom4");
                                                if (serialToNoteDoc == null)
                                                {
                                                    // As with CUSTOM11 and CUSTOM12, a missing
                                                    // serial-to-note document drops this rule from the
                                                    // output entirely.
                                                    continue;
                                                }

                                                if (custRuleEle != null)
                                                {
                                                    if (custRuleEle.ELR_Part != null && custRuleEle.ELR_Part != string.Empty)//lstCustRule[0].ELR_Part No need to change based on custom rules
                                                    {
                                                        SerialToNotesBL instansDatasmythTag = new SerialToNotesBL();
                                                        // ELR_Part_ToCmp is expanded to the full extended
                                                        // link name. The primary elements listed under that
                                                        // link in the serial-to-note document then become
                                                        // the reference set for checking ELR_Part.
                                                        string extenlionName = GetFullExtendedLinkName(custRuleEle.ELR_Part_ToCmp);
                                                        List<PrimaryElement> primaryElement = instansDatasmythTag.ReadSerialToNote(serialToNoteDoc, extenlionName);
                                                        List<BusinessRuleResult> lstDetail = CheckSerialToNotesInStatements(custRuleEle.ELR_Part, serialToNoteDoc, primaryElement);
                                                        if (lstDetail.Count > 0)
                                                        {
                                                            lstRuleResult.AddRange(lstDetail);
                                                        }
                                                    }
                                                }

                                            }
                                            else
                                                if (busRuleEle.custRuleVal.ToUpper() == "CUSTOM5")
                                                {
                                                    // The lookup is the literal "Custom5", like the
                                                    // Custom3 and Custom4 branches.
                                                    CustomRule custRuleEle = busRuleEle.lstCustRule.Find(r => r.Rule_version == "Custom5");
                                                    if (custRuleEle != null)
                                                    {
                                                        if (custRuleEle.ELR_Part != null && custRuleEle.ELR_Part != string.Empty)//lstCustRule[0].ELR_Part No need to change based on custom rules
                                                        {
                                                            // ELR_Part must be non-empty to get here, but it is
                                                            // not passed in. The footnote aggregation check
                                                            // works from the instance alone.
                                                            List<BusinessRuleResult> lstDetail = CheckFootNoteAggregatedValues(insd);
                                                            if (lstDetail.Count > 0)
                                                            {
                                                                lstRuleResult.AddRange(lstDetail);
                                                            }
                                                        }
                                                    }
                                                }
                                }
                                else
                                {
                                    #region From ..To
                                    // The standard checks form one else-if chain. Only the first
                                    // rule list or flag that is non-empty or set, in this order,
                                    // is evaluated, and any later ones on the same rule are
                                    // ignored.
                                    if (busRuleEle.lstAtOneValElr != null && busRuleEle.lstAtOneValElr.Count > 0)
                                    {
                                        foreach (ElrAtleastOneValue ruleElrEle in busRuleEle.lstAtOneValElr)
                                        {
                                            // Each ElrAtleastOneValue entry is checked on its own,
                                            // and its results are appended. A null return is
                                            // tolerated here.
                                            List<BusinessRuleResult> lstDetail = ElrAtleastOneValueRule(ruleElrEle, insd);
                                            if (lstDetail != null && lstDetail.Count > 0)
                                            {
                                                lstRuleResult.AddRange(lstDetail);
                                            }
                                        }
                                    }
                                    #endregion
                                    #region "Check Element"
                                    else if (busRuleEle.lstChkElmt != null && busRuleEle.lstChkElmt.Count > 0)
                                    {
                                        foreach (CheckElement ruleElrEle in busRuleEle.lstChkElmt)
                                        {
                                            // Each CheckElement entry produces its own result
                                            // list. Any failures in it are reported under this
                                            // rule.
                                            List<BusinessRuleResult> lstDetail = CheckElementRule(ruleElrEle, insd);
                                            if (lstDetail.Count > 0)
                                            {
                                                lstRuleResult.AddRange(lstDetail);
                                            }
                                        }

                                    }
                                    #endregion
                                    #region "Check Element Exist"
                                    else if (busRuleEle.lstChkExstElmt != null && busRuleEle.lstChkExstElmt.Count > 0)
                                    {
                                        foreach (CheckElementExist ruleElrEle in busRuleEle.lstChkExstElmt)
                                        {
                                            // Every CheckElementExist entry is evaluated, and the
                                            // results from all of them are gathered under this one
                                            // rule.
                                            List<BusinessRuleResult> lstDetail = CheckElementExistRule(ruleElrEle, insd);
                                            if (lstDetail.Count > 0)
                                            {
                                                lstRuleResult.AddRange(lstDetail);
                                            }
                                        }

                                    }
                                    #endregion
                                    #region "Comparitive ELR"
                                    else if (busRuleEle.lstCmpElr != null && busRuleEle.lstCmpElr.Count > 0)
                                    {
                                        foreach (ComparitiveELR ruleElrEle in busRuleEle.lstCmpElr)
                                        {
                                            // Comparative checks run per ComparitiveELR entry, and
                                            // their results are concatenated in list order.
                                            List<BusinessRuleResult> lstDetail = ComparitiveELRRule(ruleElrEle, insd);
                                            if (lstDetail.Count > 0)
                                            {
                                                lstRuleResult.AddRange(lstDetail);
                                            }

                                        }


                                    }
                                    #endregion
                                    #region "Check Element Not Exist"
                                    else if (busRuleEle.lstChkNotExstElmt != null && busRuleEle.lstChkNotExstElmt.Count > 0)
                                    {

                                        foreach (CheckElementNotExists ruleElrEle in busRuleEle.lstChkNotExstElmt)
                                        {
                                            // Each CheckElementNotExists entry is evaluated
                                            // separately against the instance.
                                            List<BusinessRuleResult> lstDetail = CheckElementNotExistsRule(ruleElrEle, insd);
                                            if (lstDetail.Count > 0)
                                            {
                                                lstRuleResult.AddRange(lstDetail);
                                            }
                                        }

                                    }
                                    #endregion
                                    #region "Validate Parent Child Calcuations"
                                    else if (busRuleEle.ValidateCalculations.Count > 0)
                                    {

                                        // Parent-child calculation checks get the exclusion list
                                        // together with the calculations, and the helper does all
                                        // the validation.
                                        BusinessRulesHelper helper = new BusinessRulesHelper();

                                        var resultStatus = helper.ValidateCalculationParentChild(busRuleEle.ValidateCalculations, busRuleEle.ValidateCalculationExclude, insd);
                                        if (resultStatus.Count > 0)
                                        {
                                            lstRuleResult.AddRange(resultStatus);
                                        }
                                    }
                                    #endregion
                                    #region "Check Context Checkd"
                                    else if (busRuleEle.ContextChecks.Count > 0)
                                    {
                                        BusinessRulesHelper helper = new BusinessRulesHelper();

                                        var resultStatus = new List<BusinessRuleResult>();
                                        // Each context check pairs a dimension with the element
                                        // ids it requires. The results of every check are appended
                                        // to the rule's results.
                                        foreach (ContextCheck checkizer in busRuleEle.ContextChecks)
                                        {
                                            var result = helper.ValidateContextCheck(checkizer.DimensionId, checkizer.RequiredElementIds, insd);

                                            resultStatus.AddRange(result);

                                            if (result.Count > 0)
                                            {
                                                lstRuleResult.AddRange(result);
                                            }

                                        }
                                    }
                                    #endregion
                                    #region "Validate Domains"
                                    else if (busRuleEle.ValidateDomainCalculations.Count > 0)
                                    {
                                        BusinessRulesHelper helper = new BusinessRulesHelper();
                                        // Domain validation takes two exclusion sets: domain
                                        // calculations to skip and elements to skip.
                                        var resultStatus = helper.ValidateDomains(busRuleEle.ValidateDomainCalculations, busRuleEle.ValidateDomainCalculationExclude, busRuleEle.DomainCalculationElementExcludes, insd);
                                        if (resultStatus.Count > 0)
                                        {
                                            lstRuleResult.AddRange(resultStatus);
                                        }
                                    }
                                    #endregion
                                    #region "Roll Forward Check"
                                    else if (busRuleEle.IsRollForward)
                                    {

                                        BusinessRulesHelper helper = new BusinessRulesHelper();

                                        // The roll-forward definitions are read from
                                        // BusinessRulesRollForward.xml in the same directory as
                                        // the BusinessRules path. For example,
                                        // dir\BusinessRules.xml leads to
                                        // dir\BusinessRulesRollForward.xml.
                                        string fileName = CommonData.GetPath("BusinessRules");
                                        fileName = Path.GetDirectoryName(fileName) + "\\BusinessRulesRollForward.xml";


                                        // The whole rule is passed to the helper, not just one
                                        // list, so the helper can read whatever roll-forward
                                        // settings the rule carries.
                                        var resultStatus = helper.BusinessRulesRollForward(fileName, insd, busRuleEle);
                                        if (resultStatus.Count > 0)
                                        {
                                            lstRuleResult.AddRange(resultStatus);
                                        }

                                    }
                                    #endregion
                                    #region "Check Typed"
                                    else if (busRuleEle.CheckTypeds != null && busRuleEle.CheckTypeds.Count > 0)
                                    {

                                        BusinessRulesHelper helper = new BusinessRulesHelper();



                                        var resultStatus = new List<BusinessRuleResult>();
                                        foreach (CheckTyped checkTyped in busRuleEle.CheckTypeds)
                                        {

                                            // TypeOfCheckTyped is compared case-sensitively. Any
                                            // value other than these two strings produces no
                                            // results.
                                            if (checkTyped.TypeOfCheckTyped == "CalculateTypedTotal")
                                            {
                                                resultStatus.AddRange(helper.CalculateTypedTotal(checkTyped, insd));

                                            }
                                            else if (checkTyped.TypeOfCheckTyped == "CheckAtleastOneTyped")
                                            {
                                                // "CheckAtleastOneTyped" runs two helper checks, and
                                                // both sets of results are added.
                                                resultStatus.AddRange(helper.CheckAtleastOneTyped(checkTyped, insd));
                                                resultStatus.AddRange(helper.CheckTypedForTotal(checkTyped, insd));

                                            }
                                        }
                                        if (resultStatus.Count > 0)
                                        {
                                            lstRuleResult.AddRange(resultStatus);
                                        }
                                    }
                                    #endregion
                                    #region CheckNoteNumberHidden
                                    else if (busRuleEle.CheckNoteNumberHidden)
                                    {
                                        BusinessRulesHelper helper = new BusinessRulesHelper();

                                        // Neither hidden-item check takes the instance or the rule
                                        // as an argument. The helper decides what to inspect.
                                        var resultStatus = helper.CheckNoteNumberHidden();

                                        if (resultStatus.Count > 0)
                                        {
                                            lstRuleResult.AddRange(resultStatus);
                                        }
                                    }
                                    #endregion
                                    #region CheckCompanyLabelHidden
                                    else if (busRuleEle.CheckCompanyLabelHidden)
                                    {
                                        BusinessRulesHelper helper = new BusinessRulesHelper();

                                        var resultStatus = helper.CheckCompanyLabelHidden();
                                        if (resultStatus.Count > 0)
                                        {
                                            lstRuleResult.AddRange(resultStatus);
                                        }
                                    }
                                    #endregion

                                    #region "Validate check atleast one comparitive condition is true"
                                    else if (busRuleEle.lstChkAtloneTrueCond != null && busRuleEle.lstChkAtloneTrueCond.Count > 0)
                                    {
                                        // The out flag is overwritten by each condition in turn.
                                        // Each condition's result list is appended separately.
                                        bool isComparedValueEqual = false;
                                        foreach (CheckForAtleastOneTrueCondition checkAtleastTrue in busRuleEle.lstChkAtloneTrueCond)
                                        {


                                            List<BusinessRuleResult> lstChkAtleastTrue = CheckForAtleastOneTrueConditionRule(checkAtleastTrue, insd, out isComparedValueEqual);
                                            if (lstChkAtleastTrue != null && lstChkAtleastTrue.Count > 0)
                                            {
                                                lstRuleResult.AddRange(lstChkAtleastTrue);
                                            }
                                        }
                                    }
                                    #endregion

                                }
                            }
                            else
                            {
                                //Do not check the rule if preconditon fails
                            }
                        }

                        catch (Exception ex)
                        {
                            // An exception logs the error and ends work on this rule. The rule is
                            // still recorded below, with the precondition result and whatever
                            // results were gathered before the throw.
                            ApplicationLog.WriteLog(ex);
                        }

                        #endregion

                        // When the precondition fails, lstRuleResult stays empty, so the rule is
                        // still listed in the output but has no error messages.
                        finalResult.businessRule = busRuleEle;
                        finalResult.PrecondRest = preConResult;
                        finalResult.lstRuleResult = lstRuleResult;
                        lstFinalResult.Add(finalResult);
                    }
                }
                #endregion
            }

            // The XML text is built from every collected result. When there are no rules, the
            // output is just an empty Result element.
            returnString = GenerateBusinessOutputXml(lstFinalResult);
            return returnString;

        }


        /// <summary>
        /// Builds the result XML by string concatenation. There is one Rule element per final
        /// result, carrying its Id and Type, and one RuleErrMesg child for each check whose
        /// ruleResult is false. Passing results are left out of the output.
        /// </summary>
        private StringBuilder GenerateBusinessOutputXml(List<FinalBusinessRuleResult> lstFinalResult)
        {
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("<Result>\n");

            if (lstFinalResult != null && lstFinalResult.Count > 0)
            {
                foreach (FinalBusinessRuleResult fRuleResult in lstFinalResult)
                {
                    BusinessRules BusinessRuleEle = fRuleResult.businessRule;
                    // This element is written even when the rule has no failures, so every
                    // recorded rule appears in the output.
                    strBuilder.Append("<Rule Id='" + BusinessRuleEle.ruleId + "' Type='" + BusinessRuleEle.ruleType + "'>\n");

                    foreach (BusinessRuleResult ruleResult in fRuleResult.lstRuleResult)
                    {
                        if (ruleResult.ruleResult == false)
                        {
                            bool includeP = false;

                            if (ruleResult.IfelementId != null && ruleResult.IfelementId != string.Empty)
                            {
                                // A trailing ":P" marker is stripped for the id lookups and
                                // restored later on the ElementId attribute. For example, "abc:P"
                                // becomes "abc" here and "abc:P" in the output.
                                if (ruleResult.IfelementId.EndsWith(":P"))
                                {
                                    includeP = true;
                                    ruleResult.IfelementId = ruleResult.IfelementId.Split(':')[0];
                                }
                            }

                            var elementId = ruleResult.IfelementId.ElementId();
                            // The id used in the message starts from the If element.
                            var validationElementId = ruleResult.IfelementId.ElementId();


                            if (ruleResult.ThenelementId != null && ruleResult.ThenelementId != string.Empty)
                            {
                                // When a Then element is present, it replaces the If element for
                                // the message, the href lookup and the label. The ElementId
                                // attribute still comes from the If element.
                                elementId = ruleResult.ThenelementId.ElementId();
                                validationElementId = ruleResult.ThenelementId.ElementId();
                            }
                            var link = txm.GetHrefById(validationElementId);

                            var msg = BusinessRuleEle.errorMessage;
                            // [ElementID] is always replaced. [ElementLabel] is replaced below
                            // only when an href is found for the element; otherwise the
                            // placeholder stays in the text.
                            msg = msg.Replace("[ElementID]", validationElementId);

                            var context = ruleResult.elementContext.ToNullString();
                            // An empty contextRef attribute is written when the result has no
                            // context.
                            if (context == null)
                            {
                                context = string.Empty;
                            }

                            if (link != null && link != string.Empty)
                            {
                                if (msg.Contains("[ElementLabel]"))
                                {
                                    // The standard XBRL label role is used to fetch the label for
                                    // the element behind the href.
                                    elementId = txm.GetLabelValue(link, "http://www.xbrl.org/2003/role/label");
                                    msg = msg.Replace("[ElementLabel]", elementId);
                                }
                            }

                            string elrName = string.Empty;
                            if (ruleResult.elrName != null && ruleResult.elrName != string.Empty)
                            {
                                elrName = ruleResult.elrName;
                            }


                            // The reported ElementId always comes from the If element, whichever
                            // element the message named, with ":P" put back when it was stripped
                            // above.
                            string elrId = ruleResult.IfelementId.ElementId();
                            if (includeP)
                            {
                                elrId = elrId + ":P";
                            }

                            // The message is HTML-encoded so markup characters can't break the
                            // element, and any remaining apostrophes are removed because every
                            // attribute is single-quoted.
                            msg = HttpUtility.HtmlEncode(msg).Replace("'", "");
                            strBuilder.Append("<RuleErrMesg ElementId='" + elrId + "' contextRef='" + context + "' ELRName='" + elrName + "' ErrMessage='" + msg + "' />\n");

                        }
                    }
                    // The Rule element is closed after all of its failures have been written, and
                    // each Rule sits directly under Result.
                    strBuilder.Append(" </Rule>\n");
                }
            }
            strBuilder.Append("</Result>");
            return strBuilder;
        }

        #endregion



    }
}
