/*
 * Evaluates two kinds of business rule against the facts of an XBRL instance and turns each rule
 * into zero or more BusinessRuleResult entries. CheckElementRule compares fact values: facts that
 * pass an if-condition must have facts of a then-element that pass a then-condition. Both
 * conditions go through IsValueCompare, and parenthesised expressions are first resolved by
 * ProcessElementValue. CheckElementExistRule tests whether facts are present, either for an
 * element named directly or for the elements listed in the shared link data in
 * CommonData.LinkElementData. Both methods also read the class's txm taxonomy lookup, minTagBL and
 * the current and previous period dates. A rule that does not apply adds no entry, so the returned
 * list can be empty.
 */
using DynamicDataDisplay;
using INV_Dashboard;
using braroMex.braroMexCore.Utility;
using braroMex.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    public partial class BusinessRulesExec
    {
        /// <summary>
        /// Has two paths. If IfElement contains "(", it is an expression that resolves to a single
        /// value, and the result covers the whole instance with no context. Otherwise IfElement
        /// names an element, or "any:monetary", and a result is built for each matching fact. If
        /// ToCheckContext is false, only the first fact is evaluated. Results whose RuleType stays
        /// null are left out of the list.
        /// </summary>
        private List<BusinessRuleResult> CheckElementRule(CheckElement chkEle, InstanceData insd)

        {
            List<BusinessRuleResult> brRes = new List<BusinessRuleResult>();

            string strifEle = string.Empty;
            string strIfConst = string.Empty;

            // Expression path. ProcessElementValue is called with false for the if-expression, and
            // an empty or null value means the rule is skipped without any result.
            if (chkEle.IfElement.Contains("("))
            {
                strifEle = ProcessElementValue(chkEle.IfElement, false, insd);
                if (strifEle != null && strifEle != string.Empty)
                {
                    // A constant that contains "EL:" refers to another element, so it is resolved
                    // with the flag set to true. Any other constant is used as literal text.
                    if (chkEle.IfConstant.Contains("EL:"))
                    {
                        strIfConst = ProcessElementValue(chkEle.IfConstant, true, insd);
                    }
                    else
                    {
                        strIfConst = chkEle.IfConstant;
                    }
                    BusinessRuleResult brl = new BusinessRuleResult();
                    // When the if-test passes, a result is recorded only if ThenElement is also a
                    // parenthesised expression. Otherwise brl keeps whatever RuleType the new
                    // object starts with, and the check at the end decides whether it is added.
                    if (IsValueCompare(chkEle.IfOperator, strifEle, strIfConst))
                    {
                        if (chkEle.ThenElement != null && chkEle.ThenElement != string.Empty)
                        {
                            if (chkEle.ThenElement.Contains("("))
                            {
                                // strifEle is reused here to hold the resolved then-value. The
                                // if-value is not needed again.
                                strifEle = ProcessElementValue(chkEle.ThenElement, false, insd);
                                brl.RuleType = "CheckElement";
                                // Split('(')[0] keeps the text before the first parenthesis, so an
                                // expression written as name(args) is reported as just name.
                                brl.IfelementId = chkEle.IfElement.Split('(')[0];
                                brl.ThenelementId = chkEle.ThenElement.Split('(')[0];
                                // ThenConstant may list alternatives separated by '|'. The rule
                                // passes if any one of them compares true. For example, "Yes|No"
                                // passes when the then-value matches either word.
                                brl.ruleResult = chkEle.ThenConstant.Split('|').Any(thenVal => IsValueCompare(chkEle.ThenOperator, strifEle, thenVal));
                            }
                        }
                    }
                    else
                    {
                        // The if-test failed. When a then-element exists, the rule simply does not
                        // apply and no result is produced. When there is no then-element, the
                        // if-test is the whole check, so its failure is reported as false.
                        if (chkEle.ThenElement != null && chkEle.ThenElement != string.Empty)
                        {
                            brl.RuleType = null;
                        }
                        else
                        {
                            brl.RuleType = "CheckElement";
                            brl.elementContext = null;
                            brl.IfelementId = chkEle.IfElement.Split('(')[0];
                            // With no then-element, the if-element is also reported as the
                            // then-element.
                            brl.ThenelementId = chkEle.IfElement.Split('(')[0];
                            brl.ruleResult = false;
                        }
                    }
                    if (brl.RuleType != null)
                    {
                        brRes.Add(brl);
                    }
                }
            }
            else
            {
                List<InstanceElement> newIns = new List<InstanceElement>();
                // "any:<type>" selects facts by the taxonomy data type instead of by name. Only
                // "monetary" collects facts, so any other type leaves newIns empty and produces no
                // results.
                if (chkEle.IfElement.ToLower().Contains("any:"))
                {
                    if (chkEle.IfElement.ToUpper().Contains(":"))
                    {
                        string[] lst = chkEle.IfElement.Split(':');
                        if (lst.Length > 1)
                        {
                            string dataType = lst[1];
                            foreach (InstanceElement instEle in insd.insEls)
                            {
                                // Maps the fact's element id to its schema href and then to its
                                // XSD definition. Facts with no href or no definition are skipped.
                                string href = txm.GetHrefById(instEle.prefixElement.ElementId());
                                if (href != null && href != string.Empty)
                                {
                                    XsdElement xsdEle = txm.GetElementDetailByHref(href);
                                    if (xsdEle != null)
                                    {
                                        if (dataType.ToLower() == "monetary")
                                        {
                                            // Compares against the XBRL 2003 monetaryItemType in
                                            // namespace-plus-local-name form.
                                            if (xsdEle.Type == "http://www.xbrl.org/2003/instance:monetaryItemType")
                                            {
                                                newIns.Add(instEle);
                                            }
                                            else
                                            {
                                                //Not implemented
                                            }
                                        }
                                        else
                                        {
                                            // Not impelemented
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A plain element name needs an exact match on prefixElement.
                    newIns = insd.insEls.FindAll(ele => ele.prefixElement == chkEle.IfElement);
                }
                if (newIns != null && newIns.Count > 0)
                {
                    // IfConstant can hold several alternatives separated by '|'. The fact passes
                    // when its value compares true against any of them, and the loop stops at the
                    // first hit.
                    string[] IfEleValues = chkEle.IfConstant.Split('|');
                    foreach (InstanceElement instEle in newIns)
                    {
                        // One result object is made per if-fact and is filled in by whichever
                        // branch below applies.
                        BusinessRuleResult brques = new BusinessRuleResult();
                        bool match = false;
                        foreach (string strVal in IfEleValues)
                        {
                            if (IsValueCompare(chkEle.IfOperator, instEle.value, strVal))
                            {
                                match = true;
                                break;
                            }
                        }
                        if (match)
                        {
                            if (chkEle.ThenElement != null && chkEle.ThenElement != string.Empty)
                            {
                                List<InstanceElement> instEles = new List<InstanceElement>();
                                // Checking context for try & other element also
                                if (chkEle.ToCheckContext)
                                {
                                    // With ToCheckContext set, then-facts are taken only from
                                    // contexts different from the if-fact's context. Facts that
                                    // share the if-fact's context are excluded.
                                    instEles = insd.insEls.FindAll(ele => ele.prefixElement == chkEle.ThenElement && ele.contextRef != instEle.contextRef);
                                }
                                else
                                {
                                    instEles = insd.insEls.FindAll(ele => ele.prefixElement == chkEle.ThenElement);
                                }

                                if (instEles != null && instEles.Count > 0)
                                {
                                    // Every then-fact writes to the same brques, so the result
                                    // that is kept reflects the last then-fact in insEls order.
                                    foreach (InstanceElement inst in instEles)
                                    {

                                        // The then-constant uses the same '|' alternative syntax
                                        // as the if-constant.
                                        string[] thenValues = chkEle.ThenConstant.Split('|');
                                        bool thenMatch = false;
                                        foreach (string thenVal in thenValues)
                                        {
                                            if (IsValueCompare(chkEle.ThenOperator, inst.value, thenVal))
                                            {
                                                thenMatch = true;
                                                break;
                                            }
                                        }

                                        brques.RuleType = "CheckElement";
                                        // The result is tied to the if-fact's context, not the
                                        // then-fact's.
                                        brques.elementContext = instEle.contextRef;
                                        brques.IfelementId = instEle.prefixElement.ElementId();
                                        brques.ThenelementId = inst.prefixElement.ElementId();
                                        brques.ruleResult = thenMatch;
                                    }
                                }
                                else
                                {
                                    // The if-condition held, but no then-fact was found, so this
                                    // fact produces no result.
                                    brques.RuleType = null;
                                }
                            }// Check EL and Constantyhen
                            else
                            {
                                // No then-element means the passing if-test is itself the outcome,
                                // so match (true here) is reported.
                                brques.RuleType = "CheckElement";
                                brques.elementContext = instEle.contextRef;
                                brques.IfelementId = instEle.prefixElement.ElementId();
                                brques.ThenelementId = instEle.prefixElement.ElementId();
                                brques.ruleResult = match;
                            }
                        }
                        else
                        {
                            // A failed if-test with a then-element means the rule does not apply
                            // to this fact, and no result is made.
                            if (chkEle.ThenElement != null && chkEle.ThenElement != string.Empty)
                            {
                                brques.RuleType = null;
                            }
                            else
                            {
                                // A failed if-test without a then-element is reported as a false
                                // result for this fact.
                                brques.RuleType = "CheckElement";
                                brques.elementContext = instEle.contextRef;
                                brques.IfelementId = instEle.prefixElement.ElementId();
                                brques.ThenelementId = instEle.prefixElement.ElementId();
                                brques.ruleResult = match;
                            }
                        }
                        if (brques.RuleType != null)
                        {
                            brRes.Add(brques);
                        }
                        // Unless ToCheckContext is set, only the first candidate fact is
                        // evaluated, whether or not it passed.
                        if (chkEle.ToCheckContext == false)
                        {
                            break;
                        }
                    }
                }
            }
            return brRes;
        }

        /// <summary>
        /// Checks that elements are present rather than testing their values. IfElement is either a
        /// LINKDATA specification that selects elements through CommonData.LinkElementData, or an
        /// element name handled by ContextMatch "Any" or "NonDimensional". Other ContextMatch
        /// values add nothing.
        /// </summary>
        private List<BusinessRuleResult> CheckElementExistRule(CheckElementExist chkEle, InstanceData insd)
        {
            List<BusinessRuleResult> brRes = new List<BusinessRuleResult>();

            List<InstanceElement> newIns = new List<InstanceElement>();

            if (chkEle.IfElement.Contains("LINKDATA:"))
            {
                List<LinksLink> filteredLinkEle = null;
                string strLinkType = string.Empty;
                string strLinkRoleType = string.Empty;

                // Expects a form like "LINKDATA:ElementExtLinkRoleUri=role1,ElementId=". That text
                // splits into "ElementExtLinkRoleUri=role1" and "ElementId=", which gives
                // strLinkType "ElementId" and strLinkRoleType "role1". The second part must match
                // one of the two keywords exactly.
                string[] linkType = System.Text.RegularExpressions.Regex.Split(chkEle.IfElement, "LINKDATA:");
                if (linkType != null && linkType.Length > 1)
                {
                    string[] typeValue = System.Text.RegularExpressions.Regex.Split(linkType[1], ",");

                    if (typeValue != null && typeValue.Length > 1)
                    {
                        if (typeValue[1] == "ElementId=")
                        {
                            strLinkType = "ElementId";
                        }
                        else if (typeValue[1] == "TextBlockHref=")
                        {
                            strLinkType = "TextBlockHref";
                        }
                        // The role URI is whatever follows "ElementExtLinkRoleUri=" in the first
                        // comma-separated part. A role that itself contains a comma would be cut
                        // short at the earlier split.
                        string[] linkRoleUri = System.Text.RegularExpressions.Regex.Split(typeValue[0].Trim(), "ElementExtLinkRoleUri=");
                        if (linkRoleUri != null && linkRoleUri.Length > 1)
                        {
                            strLinkRoleType = linkRoleUri[1];
                        }
                    }
                    // The link type chooses which role field of each link is compared:
                    // ElementExtLinkRoleUri for ElementId, HCSideEleExtLinkRoleUri for
                    // TextBlockHref. An unrecognised type leaves filteredLinkEle null and the
                    // result list empty.
                    if (strLinkType == "ElementId")
                    {

                        if (CommonData.LinkElementData.Items != null)
                        {
                            filteredLinkEle = CommonData.LinkElementData.Items.FindAll(lnk => lnk.ElementExtLinkRoleUri == strLinkRoleType);
                        }
                    }
                    else if (strLinkType == "TextBlockHref")
                    {
                        if (CommonData.LinkElementData.Items != null)
                        {
                            filteredLinkEle = CommonData.LinkElementData.Items.FindAll(lnk => lnk.HCSideEleExtLinkRoleUri == strLinkRoleType);
                        }
                    }
                    if (filteredLinkEle != null && filteredLinkEle.Count > 0)
                    {
                        foreach (LinksLink lnk in filteredLinkEle)
                        {

                            // Links whose ElementId has no facts in the instance produce no result
                            // at all.
                            List <InstanceElement>  instEles = insd.insEls.FindAll(ele => ele.prefixElement == lnk.ElementId);
                            if (instEles != null && instEles.Count > 0)
                            {
                                if (chkEle.ThenElement != null && chkEle.ThenElement != string.Empty)
                                {
                                   // The then-check needs a fact of the link's TextBlockHref
                                   // element. Links with an empty TextBlockHref fall to the else
                                   // branch, which produces nothing unless ThenElement asks for a
                                   // detail link role.
                                   if(chkEle.ThenElement == "LINKDATA:TextBlockHref=" && lnk.TextBlockHref != null && lnk.TextBlockHref != string.Empty)
                                    { 
                                      foreach(InstanceElement inst in instEles)
                                        {
                                            BusinessRuleResult brl = new BusinessRuleResult();

                                            List<InstanceElement> thenEle = new List<InstanceElement>();

                                            if (chkEle.ToCheckContext)
                                            {
                                                // As in CheckElementRule, ToCheckContext limits
                                                // candidates to facts in contexts other than the
                                                // if-fact's context.
                                                thenEle = insd.insEls.FindAll(ele => ele.prefixElement == lnk.TextBlockHref && ele.contextRef != inst.contextRef);
                                            }
                                            else
                                            {
                                                thenEle = insd.insEls.FindAll(ele => ele.prefixElement == lnk.TextBlockHref);
                                            }
                                            if(thenEle != null && thenEle.Count > 0)
                                            {
                                                brl.RuleType = "CheckElementExist";
                                                brl.elementContext = inst.contextRef;
                                                brl.IfelementId = lnk.ElementId.ElementId();
                                                brl.ThenelementId = chkEle.ThenElement;
                                                brl.ruleResult = true;
                                                brRes.Add(brl);
                                            }
                                            else
                                            {
                                                brl.RuleType = "CheckElementExist";
                                                brl.elementContext = inst.contextRef;
                                                brl.IfelementId = lnk.ElementId.ElementId();
                                                brl.ThenelementId = chkEle.ThenElement;
                                                brl.ruleResult = false;
                                                brRes.Add(brl);
                                            }
                                            // Without ToCheckContext, only the first fact of the
                                            // link's element is reported.
                                            if(chkEle.ToCheckContext == false)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if(chkEle.ThenElement.Contains("LINKDATA:DetailExtLinkRoleUri"))
                                        {
                                            // Only this exact ThenElement text is handled. The
                                            // detail link role is checked only when minimum
                                            // tagging reports it as present and supplies a minTag.
                                            if(chkEle.ThenElement == "LINKDATA:DetailExtLinkRoleUri(MIN)=(ElrAtleastOneValue)")
                                            {
                                                MinimumTagSheetsMinimumTagSheet minTag = null;
                                                if(minTagBL.IsMinimumTaggingPresentInExtLink(lnk.DetailExtLinkRoleUri,ref minTag))
                                                {
                                                    if(minTag != null)
                                                    {
                                                        BusinessRuleResult brl = new BusinessRuleResult();
                                                        // Builds an at-least-one-value rule for the detail
                                                        // role's ELR part with no date constraint and runs
                                                        // it through ElrAtleastOneValueRule. The first of
                                                        // its results decides the outcome, and an empty
                                                        // result set counts as false.
                                                        ElrAtleastOneValue elrOne = new ElrAtleastOneValue();
                                                        elrOne.DateMatch = string.Empty;
                                                        elrOne.ELR_Part = lnk.DetailExtLinkRoleUri.ElrPart();
                                                        List<BusinessRuleResult> elrRes = ElrAtleastOneValueRule(elrOne, insd);
                                                        if (elrRes != null && elrRes.Count > 0)
                                                        {
                                                            brl.RuleType = "CheckElementExist";
                                                            // The context is null because the outcome describes
                                                            // a whole link role, not a single fact.
                                                            brl.elementContext = null;
                                                            brl.IfelementId = lnk.ElementId.ElementId();
                                                            brl.ThenelementId = chkEle.ThenElement;
                                                            brl.ruleResult = elrRes[0].ruleResult;
                                                            brRes.Add(brl);
                                                        }
                                                        else
                                                        {
                                                            brl.RuleType = "CheckElementExist";
                                                            brl.elementContext = null;
                                                            brl.IfelementId = lnk.ElementId.ElementId();
                                                            brl.ThenelementId = chkEle.ThenElement;
                                                            brl.ruleResult = false;
                                                            brRes.Add(brl);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                         //Not implemented
                                        }
                                    }
                                }
                                else
                                {
                                    // With no then-element, the presence of any fact for the
                                    // link's element is enough for a true result. IfelementId here
                                    // holds the raw lnk.ElementId, not the ElementId() form used
                                    // in the other branches.
                                    BusinessRuleResult brl = new BusinessRuleResult();
                                    brl.RuleType = "CheckElementExist";
                                    brl.elementContext = null;
                                    brl.IfelementId = lnk.ElementId;
                                    brl.ThenelementId = null;
                                    brl.ruleResult = true;
                                    brRes.Add(brl);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // "Any" accepts facts in any context. With a then-element, each if-fact is checked
                // for a then-fact, following the same ToCheckContext rules as above.
                if (chkEle.ContextMatch == "Any")
                {
                    newIns = insd.insEls.FindAll(ele => ele.prefixElement == chkEle.IfElement);
                    if (newIns != null && newIns.Count > 0)
                    {
                        if (chkEle.ThenElement != null && chkEle.ThenElement != string.Empty)
                        {
                            foreach (InstanceElement instEle in newIns)
                            {
                                BusinessRuleResult brl = new BusinessRuleResult();

                                List<InstanceElement> newTh = new List<InstanceElement>();

                                if (chkEle.ToCheckContext)
                                {
                                    newTh = insd.insEls.FindAll(ele => ele.prefixElement == chkEle.ThenElement && ele.contextRef != instEle.contextRef);
                                }
                                else
                                {
                                    newTh = insd.insEls.FindAll(ele => ele.prefixElement == chkEle.ThenElement);
                                }

                                if (newTh != null && newTh.Count > 0)
                                {
                                    brl.RuleType = "CheckElementExist";
                                    brl.elementContext = instEle.contextRef;
                                    brl.IfelementId = instEle.prefixElement;
                                    brl.ThenelementId = chkEle.ThenElement;
                                    brl.ruleResult = true;
                                    brRes.Add(brl);
                                }
                                else
                                {
                                    brl.RuleType = "CheckElementExist";
                                    brl.elementContext = instEle.contextRef;
                                    brl.IfelementId = instEle.prefixElement;
                                    brl.ThenelementId = chkEle.ThenElement;
                                    brl.ruleResult = false;
                                    brRes.Add(brl);
                                }
                                // Without ToCheckContext, only the first if-fact produces a
                                // result.
                                if (chkEle.ToCheckContext == false)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // With no then-element, one true result stands for all the facts
                            // found, using the first fact's element id.
                            InstanceElement inst = newIns[0];
                            BusinessRuleResult brl = new BusinessRuleResult();
                            brl.elementContext = null;
                            brl.RuleType = "CheckElementExist";
                            brl.IfelementId = inst.prefixElement;
                            brl.ThenelementId = null;
                            brl.ruleResult = true;
                            brRes.Add(brl);
                        }

                    }
                    else
                    {
                        // No fact for IfElement gives a single false result, whatever ThenElement
                        // says.
                        BusinessRuleResult brl = new BusinessRuleResult();
                        brl.elementContext = null;
                        brl.RuleType = "CheckElementExist";
                        brl.IfelementId = chkEle.IfElement;
                        brl.ruleResult = false;
                        brRes.Add(brl);
                    }

                }
                else if (chkEle.ContextMatch == "NonDimensional")
                {
                    // Checking Particular element present or not in instance
                    if (chkEle.IsIgnoreZero)
                    {
                        // IsIgnoreZero drops facts whose value is exactly the string "0". Other
                        // spellings of zero, such as "0.00", still count.
                        newIns = insd.insEls.FindAll(ele => ele.prefixElement == chkEle.IfElement && ele.value != "0");
                    }
                    else
                    {
                        newIns = insd.insEls.FindAll(ele => ele.prefixElement == chkEle.IfElement);
                    }
                    if (newIns != null && newIns.Count > 0)
                    {
                        bool ifc = false;
                        foreach (InstanceElement inst in newIns)
                        {
                            bool isEleGood = true;
                            // A fact whose context id is not in insCtxs is skipped. It neither
                            // passes nor stops the search.
                            InstanceContext instCtxs = insd.insCtxs.Find(ctx => ctx.contextId == inst.contextRef);
                            if (instCtxs != null)
                            {
                                foreach (ExplicitMember expEle in instCtxs.explicitMembers)
                                {
                                    // Any explicit member whose dimension passes
                                    // TypedMembers.isValidDim makes the context dimensional, and
                                    // the fact does not count.
                                    if (TypedMembers.isValidDim(expEle.prefixDimension.ElementId()))
                                    {
                                        isEleGood = false;
                                        break;
                                    }
                                }
                                if (isEleGood)
                                {
                                    bool isChk = false;

                                    // Instant contexts qualify on the current or previous end
                                    // date. Duration contexts qualify only if they span exactly
                                    // the current period or exactly the previous one, so a
                                    // duration with the current start and the previous end does
                                    // not match.
                                    if (instCtxs.IsInstant)
                                    {
                                        if ((instCtxs.InstanceDate == currentEndDate
                                            || instCtxs.InstanceDate == previousEndDate))
                                        {
                                            isChk = true;
                                        }
                                    }
                                    else
                                    {
                                        if ((instCtxs.PeriodStartDate == currentStartDate
                                            && instCtxs.PeriodEndDate == currentEndDate)
                                            || (instCtxs.PeriodStartDate == previousStartDate
                                            && instCtxs.PeriodEndDate == previousEndDate))
                                        {
                                            isChk = true;
                                        }
                                    }
                                    // The first qualifying fact is enough. ifc stops the inner
                                    // loop here and the outer loop just below.
                                    if (isChk == true)
                                    {
                                        ifc = true;
                                        break;
                                    }
                                }
                            }
                            if (ifc == true)
                            {
                                break;
                            }
                        }
                        if (ifc == true)
                        {
                            // NonDimensional results carry no context and no then-element id. They
                            // report only whether a qualifying fact exists.
                            BusinessRuleResult brl = new BusinessRuleResult();
                            brl.RuleType = "CheckElementExist";
                            brl.IfelementId = chkEle.IfElement;
                            brl.ruleResult = true;
                            brRes.Add(brl);
                        }
                        else
                        {
                            BusinessRuleResult brl = new BusinessRuleResult();
                            brl.RuleType = "CheckElementExist";
                            brl.IfelementId = chkEle.IfElement;
                            brl.ruleResult = false;
                            brRes.Add(brl);
                        }
                    }
                    else
                    {
                        // No fact for the element, or none left once zeros are ignored, gives
                        // false.
                        BusinessRuleResult brl = new BusinessRuleResult();
                        brl.RuleType = "CheckElementExist";
                        brl.IfelementId = chkEle.IfElement;
                        brl.ruleResult = false;
                        brRes.Add(brl);
                    }
                }
            }
            return brRes;
        }
    }
}
