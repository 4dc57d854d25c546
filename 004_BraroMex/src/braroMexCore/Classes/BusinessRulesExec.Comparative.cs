/*
 * Runs four XBRL business-rule checks against the loaded instance data and returns each check's
 * outcome as a list of BusinessRuleResult entries. Three of the checks follow the same path: a
 * link fragment is resolved with GetFullExtendedLinkName, the distinct line items of that link are
 * read from the presentation arcs through LoadExtensionTaxonomy, and each item is resolved to an
 * href and element detail through the shared txm object before its facts are looked up in
 * insd.insEls. The checks also read shared configuration from CommonData._APPCONFIG, whose
 * colon-separated values name the consolidated and restated dimension members. The remaining check
 * compares only the presence or absence of two element ids among the facts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using TaxonomyLoader;
using System.Windows.Forms;

namespace braroMex.braroMexCore.Classes
{
    public partial class BusinessRulesExec
    {
        /// Rule to check  the Similar information present in different contexts
        private List<BusinessRuleResult> ComparitiveELRRule(ComparitiveELR chkEle, InstanceData insd)
        {
            // Collects the failing results of every link; each link's failures are gathered in
            // their own list first and merged once that link's items are done.
            List<BusinessRuleResult> brResultList = new List<BusinessRuleResult>();
            /// Reading all the element of the XBRL Instance File from its memory loaded Load Extension Taxonomy Object
            List<string> links = new List<string>();
            // ELR_Part may list several link fragments separated by commas, e.g. "a,b" gives two
            // links that are checked independently; pieces are not trimmed, so a space after a
            // comma stays part of the fragment.
            if (chkEle.ELR_Part.Contains(","))
            {
                links = chkEle.ELR_Part.Split(',').ToList();
            }
            else
            {
                links.Add(chkEle.ELR_Part);
            }
            foreach (string link in links)
            {
                // A fragment that resolves to null or empty is skipped silently and adds no result
                // for that link.
                string strLink = GetFullExtendedLinkName(link);
                if (strLink != null && strLink != string.Empty)
                {
                    List<BusinessRuleResult> brResultListPerlink = new List<BusinessRuleResult>();
                    List<string> lineitems = LoadExtensionTaxonomy.GetLineItemsFromPresentationArcs(strLink.ElrPart(),false);

                    List<string> ValHrefs = new List<string>();// Load extension taxonomy class contains only href not id

                    // Both config values are read as colon-separated text, and the part after the
                    // first colon is used as an element id, e.g. "p:Dim" gives "Dim"; a value with
                    // no colon makes index [1] throw IndexOutOfRangeException.
                    string strConsolidatedHref = txm.GetHrefById(CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':')[1]);
                    string strCompanyHref = txm.GetHrefById(CommonData._APPCONFIG.RestatedDimDom.Split(':')[1]);
                    List<DefinitionElementDimension> ders = new List<DefinitionElementDimension>();
                    /// reading  the Equity breakup of the entity 
                    foreach (string href in ValHrefs)
                    {
                        txm.GetDefinitionElementDimensions(ref ders, href, strConsolidatedHref, strCompanyHref);
                    }

                    // Builds a dimension combination of the consolidated and restated hrefs; the
                    // Date branch adds it to every item's combination list, so the matcher always
                    // receives at least this one.
                    DefinitionElementDimension strDefDim = new DefinitionElementDimension();
                    strDefDim.DimensionHrefs.Add(strConsolidatedHref);
                    strDefDim.DimensionHrefs.Add(strCompanyHref);
                    if (lineitems != null && lineitems.Count > 0)
                    {
                        // Distinct keeps a line item that appears under several parents in the
                        // presentation tree from being checked, and reported, more than once.
                        lineitems = lineitems.Distinct().ToList<string>();
                        foreach (string item in lineitems)
                        {
                            // Line items with no href, or whose href has no element detail, are
                            // skipped without a result.
                            string strHref = txm.GetHrefById(item);
							if (strHref != null && strHref != string.Empty)
                            {
                                XsdElement xsdEle = txm.GetElementDetailByHref(strHref);
                                if (xsdEle != null)
                                {
                                    // flg decides whether the item is matched at all; it starts
                                    // false, so when neither CompType nor NotCompType is set no
                                    // line item of the link is checked.
                                    bool flg = false;
                                    if (chkEle.CompType != null && chkEle.CompType != string.Empty)
                                    {
                                        string strCompTypes = chkEle.CompType;
                                        // CompType is expected as "DataType:keyword,keyword", e.g.
                                        // "DataType:monetary,share"; only the prefix "DataType" is
                                        // acted on, and a value without a colon makes index [1]
                                        // throw.
                                        string[] compTypeList = strCompTypes.Split(':');
                                        if (compTypeList != null && compTypeList.Length > 0)
                                        {
                                            if (compTypeList[0] == "DataType")
                                            {
                                                string[] comptypeLists = compTypeList[1].Split(',');
                                                if (comptypeLists != null && comptypeLists.Length > 0)
                                                {
                                                    // Each keyword is compared case-insensitively and
                                                    // mapped to one fixed XBRL item type (two for
                                                    // datetime), while the element's type must match
                                                    // exactly; the first hit sets flg and ends the loop.
                                                    // Example: "DataType:share,percent" with a
                                                    // percent-typed element fails on share, matches on
                                                    // percent, and sets flg.
                                                    foreach (string strtype in comptypeLists)
                                                    {
                                                        if (strtype.ToLower() == "monetary")
                                                        {
                                                            if (xsdEle.Type == "http://www.xbrl.org/2003/instance:monetaryItemType")
                                                            {
                                                                flg = true;
                                                                break;
                                                            }
                                                        }
                                                        if (strtype.ToLower() == "share")
                                                        {
                                                            if (xsdEle.Type == "http://www.xbrl.org/2003/instance:sharesItemType")
                                                            {
                                                                flg = true;
                                                                break;
                                                            }
                                                        }
                                                        if (strtype.ToLower() == "pershare")
                                                        {
                                                            if (xsdEle.Type == "http://www.xbrl.org/dtr/type/numeric:perShareItemType")
                                                            {
                                                                flg = true;
                                                                break;
                                                            }
                                                        }
                                                        if (strtype.ToLower() == "percent")
                                                        {
                                                            if (xsdEle.Type == "http://www.xbrl.org/dtr/type/numeric:percentItemType")
                                                            {
                                                                flg = true;
                                                                break;
                                                            }
                                                        }
                                                        if (strtype.ToLower() == "string")
                                                        {
                                                            if (xsdEle.Type == "http://www.xbrl.org/2003/instance:stringItemType")
                                                            {
                                                                flg = true;
                                                                break;
                                                            }
                                                        }
                                                        if (strtype.ToLower() == "textblock")
                                                        {
                                                            if (xsdEle.Type == "http://www.xbrl.org/dtr/type/non-numeric:textBlockItemType")
                                                            {
                                                                flg = true;
                                                                break;
                                                            }
                                                        }
                                                        // The datetime keyword accepts both the date item
                                                        // type and the datetime item type.
                                                        if (strtype.ToLower() == "datetime")
                                                        {
                                                            if (xsdEle.Type == "http://www.xbrl.org/2003/instance:dateItemType" || xsdEle.Type == "http://www.xbrl.org/2003/instance:datetimeItemType")
                                                            {
                                                                flg = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // NotCompType is evaluated after CompType and can only turn
                                    // flg on, never off, so the two settings combine as an OR: the
                                    // item is checked if it matches any CompType keyword or fails
                                    // any NotCompType keyword. Example: "DataType:textblock" here
                                    // with a monetary element sets flg.
                                    if (chkEle.NotCompType != null && chkEle.NotCompType != string.Empty)
                                    {
                                        string strNotCompTypes = chkEle.NotCompType;
                                        string[] NotcompTypeList = strNotCompTypes.Split(':');
                                        if (NotcompTypeList != null && NotcompTypeList.Length > 0)
                                        {
                                            if (NotcompTypeList[0] == "DataType")
                                            {
                                                string[] comptypeLists = NotcompTypeList[1].Split(',');
                                                if (comptypeLists != null && comptypeLists.Length > 0)
                                                {
                                                    foreach (string strtype in comptypeLists)
                                                    {
                                                        if (strtype.ToLower() == "string")
                                                        {
                                                            // For the string keyword the test goes through
                                                            // XbrlType.IsStringType instead of one exact type
                                                            // name, so every type that helper accepts as a
                                                            // string counts as string here.
                                                            if (!XbrlType.IsStringType(xsdEle.Type))
                                                            {
                                                                flg = true;
                                                                break;
                                                            }
                                                        }
                                                        if (strtype.ToLower() == "textblock")
                                                        {
                                                            if (xsdEle.Type != "http://www.xbrl.org/dtr/type/non-numeric:textBlockItemType")
                                                            {
                                                                flg = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (flg)
                                    {
                                        // MatchPara holds one or more match specifications
                                        // separated by '|'; each runs as its own matching pass for
                                        // the item. Split is called on it directly, so it must not
                                        // be null once an item passes the type filter.
                                        string[] collSheetMatches = null;
                                        collSheetMatches = chkEle.MatchPara.Split('|');
                                        if(chkEle.TypeofMatch!=null && chkEle.TypeofMatch!=string.Empty)
                                        {
                                            // TypeofMatch selects the matcher by exact,
                                            // case-sensitive text: "Date", "Natureofreport" or
                                            // "Restated"; any other value produces no results for
                                            // the item.
                                            if (chkEle.TypeofMatch == "Date")
                                            {
                                                // Gathers the dimension combinations that contain
                                                // this item's href and adds the
                                                // consolidated/restated combination before they are
                                                // passed to the date matcher.
                                                List<DefinitionElementDimension> insdCtxDers = ders.FindAll(x => x.DimensionHrefs.Contains(strHref));
                                                if (insdCtxDers == null)
                                                    insdCtxDers = new List<DefinitionElementDimension>();
                                                insdCtxDers.Add(strDefDim);
                                                if (collSheetMatches != null && collSheetMatches.Length > 0)
                                                {
                                                    foreach (string collSheetMatch in collSheetMatches)
                                                    {
                                                        // Only results with ruleResult false are kept, so
                                                        // the returned list reports violations only and
                                                        // passing comparisons are dropped.
                                                        List<BusinessRuleResult> brResultLinkLineMatch = ElementDateMatching(collSheetMatch, item, insd, "ComparitiveELR", chkEle.IsignoreDim,insdCtxDers);
                                                        if (brResultLinkLineMatch.Count > 0)
                                                        {
                                                            foreach (BusinessRuleResult brResLi in brResultLinkLineMatch)
                                                            {
                                                                if (!brResLi.ruleResult)
                                                                    brResultListPerlink.Add(brResLi);
                                                            }
                                                        }
                                                        brResultLinkLineMatch = null;
                                                    }
                                                }
                                                else
                                                {
                                                    // Runs the date matcher with the specification "Any"
                                                    // on the same item and dimension list as the loop
                                                    // above.
                                                    List<BusinessRuleResult> brResultLinkLineMatch = ElementDateMatching("Any", item, insd, "ComparitiveELR", chkEle.IsignoreDim, insdCtxDers);
                                                    if (brResultLinkLineMatch.Count > 0)
                                                    {
                                                        foreach (BusinessRuleResult brResLi in brResultLinkLineMatch)
                                                        {
                                                            if (!brResLi.ruleResult)
                                                                brResultListPerlink.Add(brResLi);
                                                        }
                                                    }
                                                }
                                                
                                            }
                                            if (chkEle.TypeofMatch == "Natureofreport")
                                            {
                                                if (collSheetMatches != null && collSheetMatches.Length > 0)
                                                {
                                                    foreach (string collSheetMatch in collSheetMatches)
                                                    {
                                                        // Compares the item across the group and company
                                                        // members of the nature-of-report dimension, passing
                                                        // IsignoreDim and AllDates through unchanged.
                                                        List<BusinessRuleResult> brResultLinkLineMatch = ElementGroupCompanyMatching(collSheetMatch, item, insd, chkEle.IsignoreDim,chkEle.AllDates);
                                                        if (brResultLinkLineMatch.Count > 0)
                                                        {
                                                            foreach (BusinessRuleResult brResLi in brResultLinkLineMatch)
                                                            {
                                                                if (!brResLi.ruleResult)
                                                                    brResultListPerlink.Add(brResLi);
                                                            }
                                                        }
                                                        brResultLinkLineMatch = null;
                                                    }
                                                    //check group and company
                                                }
                                            }
                                            if (chkEle.TypeofMatch == "Restated")
                                            {
                                                if (collSheetMatches != null && collSheetMatches.Length > 0)
                                                {
                                                    foreach (string collSheetMatch in collSheetMatches)
                                                    {
                                                        // Compares the item across restated and unrestated
                                                        // facts with the restated matcher, keeping only its
                                                        // failures like the other branches.
                                                        List<BusinessRuleResult> brResultLinkLineMatch = ElementRestatedMatching(collSheetMatch, item, insd, chkEle.IsignoreDim);
                                                        if (brResultLinkLineMatch.Count > 0)
                                                        {
                                                            foreach (BusinessRuleResult brResLi in brResultLinkLineMatch)
                                                            {
                                                                if (!brResLi.ruleResult)
                                                                    brResultListPerlink.Add(brResLi);
                                                            }
                                                        }
                                                        brResultLinkLineMatch = null;
                                                    }
                                                    //check group and company restated
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The link's failures are appended only after all its line items are
                        // processed.
                        if (brResultListPerlink.Count > 0)
                        {
                            brResultList.AddRange(brResultListPerlink);
                        }
                    }
                }
            }
            // An empty list means either no violations or that no fragment resolved to a link.
            return brResultList;
        }

        /// <summary>
        /// Rule to check presence of element only if another element is not present 
        /// </summary>
        private List<BusinessRuleResult> CheckElementNotExistsRule(CheckElementNotExists chkEle, InstanceData insd)
        {
            // When IfElement contains "LINKDATA:" none of the branches run, and an empty list is
            // returned.
            List<BusinessRuleResult> brResults = new List<BusinessRuleResult>();
            if (chkEle.IfElement.Contains("LINKDATA:") == false)
            {
                // If IfElement is reported, each of its facts yields a failing result carrying
                // that fact's context; when ToCheckContext is false only the first fact is
                // recorded, e.g. three facts give one result.
                List<InstanceElement> insEles = insd.insEls.FindAll(x => x.elementId == chkEle.IfElement);
                if (insEles != null && insEles.Count > 0)
                {
                    foreach (InstanceElement insEle in insEles)
                    {
                        BusinessRuleResult brResult = new BusinessRuleResult();
                        brResult.RuleType = "CheckElementNotExists";
                        brResult.elementContext = insEle.contextRef;
                        brResult.IfelementId = chkEle.IfElement;
                        brResult.ruleResult = false;
                        brResults.Add(brResult);
                        if (chkEle.ToCheckContext == false)
                            break;
                    }
                }
                else
                {
                    // With IfElement absent and ThenElement set, one result without a context is
                    // produced: it passes when ThenElement has at least one fact and fails when it
                    // has none.
                    if (chkEle.ThenElement != null && chkEle.ThenElement != string.Empty)
                    {
                        List<InstanceElement> insEles1 = insd.insEls.FindAll(x => x.elementId == chkEle.ThenElement);
                        if (insEles1 != null && insEles1.Count > 0)
                        {
                            BusinessRuleResult brResult = new BusinessRuleResult();
                            brResult.RuleType = "CheckElementNotExists";
                            brResult.elementContext = null;
                            brResult.IfelementId = chkEle.IfElement;
                            brResult.ThenelementId = chkEle.ThenElement;
                            brResult.ruleResult = true;
                            brResults.Add(brResult);
                        }
                        else
                        {
                            BusinessRuleResult brResult = new BusinessRuleResult();
                            brResult.RuleType = "CheckElementNotExists";
                            brResult.elementContext = null;
                            brResult.IfelementId = chkEle.IfElement;
                            brResult.ThenelementId = chkEle.ThenElement;
                            brResult.ruleResult = false;
                            brResults.Add(brResult);
                        }
                    }
                    else
                    {
                        // With IfElement absent and no ThenElement to require, the absence alone
                        // is recorded as a pass.
                        BusinessRuleResult brResult = new BusinessRuleResult();
                        brResult.RuleType = "CheckElementNotExists";
                        brResult.elementContext = null;
                        brResult.IfelementId = chkEle.IfElement;
                        brResult.ruleResult = true;
                        brResults.Add(brResult);
                    }
                }
            }
            return brResults;


        }

        private List<BusinessRuleResult> CheckSerialToNotesandTextblock(string strLink, InstanceData insd, XDocument serialXmlDoc, string custRuleId)
        {
            // Returns an empty list when the link name does not resolve or custRuleId is neither
            // CUSTOM12 nor CUSTOM11.
            List<BusinessRuleResult> brResults = new List<BusinessRuleResult>();
            string strLinkName = GetFullExtendedLinkName(strLink);
            SerialToNotesBL serNote = new SerialToNotesBL();
            if (strLinkName != null && strLinkName != string.Empty)
            {
                // custRuleId is compared case-insensitively; the two ids select opposite
                // directions of the serial-to-notes comparison.
                if (custRuleId.ToUpper() == "CUSTOM12")
                {
                    // Reads from serialXmlDoc the primary elements listed for this link; each must
                    // have at least one fact, and each one without a fact fails with its
                    // SerialNote stored in elementVal. Results of both branches are tagged with
                    // RuleType "CUSTOM1".
                    List<PrimaryElement> listPriEle = serNote.ReadSerialToNote(serialXmlDoc, strLinkName);
                    if (listPriEle != null && listPriEle.Count > 0)
                    {
                        foreach (PrimaryElement primEle in listPriEle)
                        {
                            /// Serial to notes rule changed to check textblock no matter what they have been populated
                            List<InstanceElement> insEles = insd.insEls.FindAll(x => x.elementId == primEle.ElHref.ElementId());
                            if (insEles != null && insEles.Count > 0)
                            {
                                continue;
                            }
                            else
                            {
                                BusinessRuleResult brResult = new BusinessRuleResult();
                                brResult.RuleType = "CUSTOM1";
                                brResult.IfelementId = primEle.ElHref.ElementId();
                                brResult.ruleResult = false;
                                brResult.elementVal = primEle.SerialNote;
                                brResults.Add(brResult);
                            }
                        }
                    }
                }
                // Checks the reverse direction: each distinct line item of the link that has at
                // least one fact must appear among the serial-to-note primary elements. Example:
                // line items A, B and C, facts only for A and C, and a serial list holding A give
                // one failure, for C.
                if (custRuleId.ToUpper() == "CUSTOM11")
                {
                    List<PrimaryElement> listPriEle = serNote.ReadSerialToNote(serialXmlDoc, strLinkName);
                    List<string> lineitems = LoadExtensionTaxonomy.GetLineItemsFromPresentationArcs(strLinkName.ElrPart(),false);
                    if (lineitems != null)
                        lineitems = lineitems.Distinct().ToList<string>();
                    if (lineitems != null && lineitems.Count > 0)
                    {
                        foreach (string lineItem1 in lineitems)
                        {
                            List<InstanceElement> insEles = insd.insEls.FindAll(x => x.elementId == lineItem1);
                            if (insEles == null || insEles.Count == 0)
                            {
                                continue;
                            }
                            else
                            {
                                if (listPriEle != null && listPriEle.Count > 0)
                                {
                                    PrimaryElement chkPri = listPriEle.Find(x => x.ElHref.ElementId() == lineItem1);
                                    if (chkPri == null)
                                    {
                                        BusinessRuleResult brResult = new BusinessRuleResult();
                                        brResult.RuleType = "CUSTOM1";
                                        brResult.IfelementId = lineItem1;
                                        brResult.ruleResult = false;
                                        brResults.Add(brResult);
                                    }
                                }
                                else
                                {
                                    BusinessRuleResult brResult = new BusinessRuleResult();
                                    brResult.RuleType = "CUSTOM1";
                                    brResult.IfelementId = lineItem1;
                                    brResult.ruleResult = false;
                                    brResults.Add(brResult);
                                }
                            }
                        }
                    }
                }
            }
            return brResults;
        }

        private List<BusinessRuleResult> CheckCompanyOnlyInConsolidated(string strLink, InstanceData insd)
        {
            List<BusinessRuleResult> brResults = new List<BusinessRuleResult>();
            string strLinkName = GetFullExtendedLinkName(strLink);
            // The config value is read as colon-separated parts: part [1] is the dimension id and
            // part [2] the member id, e.g. "p:Dim:Mem" gives strGroup "Dim" and strUnrestated
            // "Mem"; fewer than three parts make the indexing throw.
            string strNOR = CommonData._APPCONFIG.NatureOfReportConsolidated;
            string strGroup = strNOR.Split(':')[1];
            string strUnrestated = strNOR.Split(':')[2];
            if (strLinkName != null && strLinkName != string.Empty)
            {
                List<string> lineitems = LoadExtensionTaxonomy.GetLineItemsFromPresentationArcs(strLinkName.ElrPart(), false);
                
                if (lineitems != null && lineitems.Count > 0)
                {
                    lineitems = lineitems.Distinct().ToList<string>();
                    foreach (string Lineitem in lineitems)
                    {
                        string strHref = txm.GetHrefById(Lineitem);
                        if (strHref != null && strHref != string.Empty)
                        {
                            XsdElement xsdEle = txm.GetElementDetailByHref(strHref);
                            if (xsdEle != null)
                            {
                                // Text block line items are excluded; every other type of line
                                // item is checked fact by fact.
                                if (xsdEle.Type != "http://www.xbrl.org/dtr/type/non-numeric:textBlockItemType")
                                {
                                    List<InstanceElement> instEles = insd.insEls.FindAll(x => x.elementId == Lineitem);
                                    if (instEles != null && instEles.Count > 0)
                                    {
                                        foreach (InstanceElement instEle in instEles)
                                        {
                                            // The fact's context is looked up by contextRef, and
                                            // its explicit members are scanned for one whose
                                            // dimension id equals strGroup and whose domain member
                                            // id equals strUnrestated.
                                            InstanceContext instCtx = insd.insCtxs.Find(x => x.ctID == instEle.contextRef);
                                            bool flg = false;
                                            foreach (ExplicitMember explMem in instCtx.explicitMembers)
                                            {
                                                if (explMem.prefixDimension.ElementId() == strGroup && explMem.prefixDomain.ElementId() == strUnrestated)
                                                {
                                                    flg = true;
                                                    break;
                                                }
                                            }
                                            // Each fact whose context lacks that dimension-member
                                            // pair fails with its own context, and passing facts
                                            // are not recorded. Example: one line item reported in
                                            // two contexts, only one carrying the pair, gives one
                                            // failure.
                                            if (!flg)
                                            {
                                                BusinessRuleResult brResult = new BusinessRuleResult();
                                                brResult.IfelementId = Lineitem;
                                                brResult.elementContext = instEle.contextRef;
                                                brResult.RuleType = "Custom3";
                                                brResult.ruleResult = false;
                                                brResults.Add(brResult);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // An empty list means every checked fact carried the pair or the link did not resolve.
            return brResults;
        }
    }
}
