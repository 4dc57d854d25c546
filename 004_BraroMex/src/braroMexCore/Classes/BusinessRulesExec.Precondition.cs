/*
 * Decides whether a business rule's precondition holds for an instance document, and holds helper
 * routines for comparing values, resolving extended link roles and reading the instance scale.
 * ExecutePrecondition picks the first non-empty check list on the rule and runs the matching
 * rule-check method on each entry, stopping at the first failure. IsValueCompare takes an operator
 * and two strings and compares them as text, substring alternatives, numbers, dates or stripped
 * rich-text length. GetFullExtendedLinkName and GetInstanceScale read the loaded extension
 * taxonomy and the application configuration and return an empty string when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaxonomyLoader;
using System.Windows.Forms;
using braroMex.Taxonomy;
using Extensions;
using System.Text.RegularExpressions;
using System.Web;
using braroMex.IXVIVEL.Classes;
using Net.RTF.NRtfTree.Core;
using System.Globalization;
namespace braroMex.braroMexCore.Classes
{
    public partial class BusinessRulesExec
    {
        /// <summary>
        /// Returns true when the rule's precondition passes for the instance. Each entry's check
        /// yields a list of results; an entry passes only if that list is non-empty and every
        /// ruleResult in it is true.
        /// </summary>
        private bool ExecutePrecondition(BusinessRules busRulePreConEle, InstanceData insd)
        {
            // Starts as true, so a rule whose check lists are all null or empty passes with no
            // checks run.
            bool preconditioncheck = true;

            // The else-if chain means only the first non-null, non-empty list is evaluated. If
            // both lstChkElmt and lstCmpElr are filled, the comparison list is ignored.
            if (busRulePreConEle.lstChkElmt != null && busRulePreConEle.lstChkElmt.Count > 0)
            {
                bool elementsAreNotEmpty = true;

                foreach (var chkele in busRulePreConEle.lstChkElmt)
                {
                    bool result = true;
                    // An entry fails if any result is false; the inner loop stops at the first
                    // false one.
                    var cresult = CheckElementRule(chkele, insd);
                    if (cresult.Count > 0)
                    {
                        foreach (var b in cresult)
                        {
                            if (b.ruleResult == false)
                            {
                                result = false;
                                break;
                            }
                        }

                        if (result == false)
                        {
                            elementsAreNotEmpty = false;
                        }
                    }
                    else
                    {
                        // An empty result list counts as a failure, so a check that produces
                        // nothing cannot pass the precondition.
                        elementsAreNotEmpty = false;
                    }

                    // The first failing entry makes the whole precondition false and skips the
                    // remaining entries.
                    if (elementsAreNotEmpty == false)
                    {
                        preconditioncheck = false;
                        break;
                    }
                }
            }
            else if (busRulePreConEle.lstChkExstElmt != null && busRulePreConEle.lstChkExstElmt.Count > 0)
            {
                bool elementsAreExists = true;
                foreach (var chkexstele in busRulePreConEle.lstChkExstElmt)
                {
                    bool result = true;
                    // Same pass rule as above, applied to the element-existence checks.
                    var cresult = CheckElementExistRule(chkexstele, insd);
                    if (cresult.Count > 0)
                    {
                        foreach (var b in cresult)
                        {
                            if (b.ruleResult == false)
                            {
                                result = false;
                                break;
                            }
                        }

                        if (result == false)
                        {
                            elementsAreExists = false;
                        }
                    }
                    else
                    {
                        // No existence results means the entry fails.
                        elementsAreExists = false;
                    }

                    if (elementsAreExists == false)
                    {
                        preconditioncheck = false;
                        break;
                    }
                }
            }
            else if (busRulePreConEle.lstAtOneValElr != null && busRulePreConEle.lstAtOneValElr.Count > 0)
            {
                bool atleastoneitemwithvalue = true;
                foreach (var elr in busRulePreConEle.lstAtOneValElr)
                {
                    bool result = true;

                    // Unlike the other branches, this one also treats a null result list as a
                    // failure instead of reading its Count.
                    var cresult = ElrAtleastOneValueRule(elr, insd);
                    if (cresult != null && cresult.Count > 0)
                    {
                        foreach (var b in cresult)
                        {
                            if (b.ruleResult == false)
                            {
                                result = false;
                                break;
                            }
                        }

                        if (result == false)
                        {
                            atleastoneitemwithvalue = false;
                        }
                    }
                    else
                    {
                        atleastoneitemwithvalue = false;
                    }

                    if (atleastoneitemwithvalue == false)
                    {
                        preconditioncheck = false;
                        break;
                    }
                }
            }
            else if (busRulePreConEle.lstCmpElr != null && busRulePreConEle.lstCmpElr.Count > 0)
            {
                bool comparevalue = true;
                foreach (var elr in busRulePreConEle.lstCmpElr)
                {
                    bool result = true;

                    // Comparative checks follow the same all-results-true, non-empty rule.
                    var cresult = ComparitiveELRRule(elr, insd);
                    if (cresult.Count > 0)
                    {
                        foreach (var b in cresult)
                        {
                            if (b.ruleResult == false)
                            {
                                result = false;
                                break;
                            }
                        }

                        if (result == false)
                        {
                            comparevalue = false;
                        }
                    }
                    else
                    {
                        comparevalue = false;
                    }

                    if (comparevalue == false)
                    {
                        preconditioncheck = false;
                        break;
                    }
                }

            }
            else if (busRulePreConEle.lstChkNotExstElmt != null && busRulePreConEle.lstChkNotExstElmt.Count > 0)
            {

                bool elementsAreNotExists = true;

                foreach (var chkele in busRulePreConEle.lstChkNotExstElmt)
                {
                    bool result = true;
                    // The not-exists checks use the same evaluation: an empty result list or any
                    // false result fails the entry.
                    var cresult = CheckElementNotExistsRule(chkele, insd);
                    if (cresult.Count > 0)
                    {
                        foreach (var b in cresult)
                        {
                            if (b.ruleResult == false)
                            {
                                result = false;
                                break;
                            }
                        }

                        if (result == false)
                        {
                            elementsAreNotExists = false;
                        }
                    }
                    else
                    {
                        elementsAreNotExists = false;
                    }

                    if (elementsAreNotExists == false)
                    {
                        preconditioncheck = false;
                        break;
                    }
                }
            }
            else if (busRulePreConEle.lstChkAtloneTrueCond != null && busRulePreConEle.lstChkAtloneTrueCond.Count > 0)
            {

                foreach (var chkele in busRulePreConEle.lstChkAtloneTrueCond)
                {
                    bool validationcheck = false;

                    // The returned list is not inspected here; only the out flag decides whether
                    // this entry passes.
                    var cresult = CheckForAtleastOneTrueConditionRule(chkele, insd, out validationcheck);
                    if (validationcheck == true)
                    {
                        // A passing entry keeps the result true. A failing one sets it false and
                        // ends the loop, so the result is true only when every entry reports
                        // success.
                        preconditioncheck = true;
                    }
                    else
                    {
                        preconditioncheck = false;
                        break;
                    }
                }
            }

            return preconditioncheck;
        }

        /// <summary>
        /// Compares LHSVal with RHSVal under the given operator string and returns false for any
        /// operator it does not recognise. Operator matching is exact and case-sensitive, so
        /// "contains" falls through to false.
        /// </summary>
        private bool IsValueCompare(string Operator, string LHSVal, string RHSVal)
        {
            bool ConditionIsMatch = false;
            if (Operator == "=")
            {
                // Only "=" decodes HTML entities before comparing. For example, "A &amp; B" equals
                // "A & B" here, but under "!=" the raw strings are compared and the two count as
                // different.
                LHSVal = HttpUtility.HtmlDecode(LHSVal);
                RHSVal = HttpUtility.HtmlDecode(RHSVal);
                if (LHSVal == RHSVal)
                {
                    ConditionIsMatch = true;
                }
            }
            else if (Operator == "!=")
            {
                if (LHSVal != RHSVal)
                {
                    ConditionIsMatch = true;
                }
            }
            else if (Operator == "CONTAINS")
            {
                List<string> lstRHSVals = new List<string>();

                // RHSVal may list several alternatives separated by '|'. For example, with RHSVal
                // "abc|XY" and LHSVal "fooxy", "xy" is found and the condition matches.
                if (RHSVal.Contains("|"))
                {
                    lstRHSVals = RHSVal.Split('|').ToList();
                }
                else
                {
                    lstRHSVals.Add(RHSVal);
                }

                for (int i = 0; i < lstRHSVals.Count; i++)
                {
                    // Both sides are lower-cased, so the substring test ignores case. An empty
                    // alternative, as in "a||b", matches any left value because every string
                    // contains the empty string.
                    lstRHSVals[i] = lstRHSVals[i].ToLower();
                }

                string searchStringLower = LHSVal.ToLower();
                bool b = false;
                foreach (var ss in lstRHSVals)
                {
                    if (searchStringLower.Contains(ss))
                    {
                        b = true;
                        break;
                    }
                }

                if (b)
                {
                    ConditionIsMatch = true;
                }


            }
            else if (Operator == "<=")
            {
                //Added on 01feb2018 to check date
                if (RHSVal.StartsWith("DATE:"))
                {
                    // A right value of the form "DATE:yyyy-MM-dd" switches to a date comparison. A
                    // parse failure on either side lands in the catch and yields false.
                    try
                    {

                        // The format info supplies '-' as the date separator and yyyy-MM-dd as the
                        // short date pattern to Convert.ToDateTime. This parse is lenient, not an
                        // exact-format match.
                        DateTimeFormatInfo dateFormat = new DateTimeFormatInfo();
                        dateFormat.DateSeparator = "-";
                        dateFormat.ShortDatePattern = "yyyy-MM-dd";

                        // Split(':')[1] keeps the text between the first and second colon, which
                        // is the date after the "DATE:" prefix.
                        string parsedDatestring = RHSVal.Split(':')[1];

                        // Compare returns a value of zero or less when LHSVal falls on or before
                        // the given date.
                        if (DateTime.Compare(System.Convert.ToDateTime(LHSVal, dateFormat), System.Convert.ToDateTime(parsedDatestring, dateFormat)) <= 0)
                        {
                            ConditionIsMatch = true;
                        }
                        else
                        {
                            ConditionIsMatch = false;
                        }
                    }
                    catch
                    {
                        ConditionIsMatch = false;
                    }
                }
                else
                {
                    // Numeric path: both sides must parse as double under the current culture. The
                    // out value is discarded, and the strings are converted again below.
                    bool LHSVal_Dbl = true, RHSVal_Dbl = true;
                    double result = -1;

                    if (double.TryParse(LHSVal, out result) == false)
                        LHSVal_Dbl = false;
                    if (double.TryParse(RHSVal, out result) == false)
                        RHSVal_Dbl = false;

                    if (LHSVal_Dbl && RHSVal_Dbl)
                    {
                        if (System.Convert.ToDouble(LHSVal) <= System.Convert.ToDouble(RHSVal))
                        {
                            ConditionIsMatch = true;
                        }
                    }
                    else
                    {
                        // If either side is not numeric, the comparison counts as a match, so a
                        // non-numeric value never fails a "<=" check.
                        ConditionIsMatch = true; //Bug 28516 - Restriction on sum of the values in 2 other elements
                    }
                }
            }
            else if (Operator == "<")
            {
                //Added on 01feb2018 to check date
                if (RHSVal.StartsWith("DATE:"))
                {
                    // Same DATE: handling as "<=", but the left date must be strictly earlier.
                    try
                    {

                        DateTimeFormatInfo dateFormat = new DateTimeFormatInfo();
                        dateFormat.DateSeparator = "-";
                        dateFormat.ShortDatePattern = "yyyy-MM-dd";

                        string parsedDatestring = RHSVal.Split(':')[1];

                        // Equal dates give zero and so do not match under "<".
                        if (DateTime.Compare(System.Convert.ToDateTime(LHSVal, dateFormat), System.Convert.ToDateTime(parsedDatestring, dateFormat)) < 0)
                        {
                            ConditionIsMatch = true;
                        }
                        else
                        {
                            ConditionIsMatch = false;
                        }
                    }
                    catch
                    {
                        ConditionIsMatch = false;
                    }
                }
                else
                {
                    // Same double-parse check as the other numeric branches.
                    bool LHSVal_Dbl = true, RHSVal_Dbl = true;
                    double result = -1;

                    if (double.TryParse(LHSVal, out result) == false)
                        LHSVal_Dbl = false;
                    if (double.TryParse(RHSVal, out result) == false)
                        RHSVal_Dbl = false;

                    if (LHSVal_Dbl && RHSVal_Dbl)
                    {
                        if (System.Convert.ToDouble(LHSVal) < System.Convert.ToDouble(RHSVal))
                        {
                            ConditionIsMatch = true;
                        }
                    }
                    else
                    {
                        // As with "<=", a non-numeric operand on either side makes "<" match.
                        ConditionIsMatch = true; //Bug 28516 - Restriction on sum of the values in 2 other elements
                    }
                }
            }

            else if (Operator == ">=")
            {
                //Added on 01feb2018 to check date
                if (RHSVal.StartsWith("DATE:"))
                {
                    // DATE: values here require the left date to be on or after the given one.
                    try
                    {

                        DateTimeFormatInfo dateFormat = new DateTimeFormatInfo();
                        dateFormat.DateSeparator = "-";
                        dateFormat.ShortDatePattern = "yyyy-MM-dd";

                        string parsedDatestring = RHSVal.Split(':')[1];

                        if (DateTime.Compare(System.Convert.ToDateTime(LHSVal, dateFormat), System.Convert.ToDateTime(parsedDatestring, dateFormat)) >= 0)
                        {
                            ConditionIsMatch = true;
                        }
                        else
                        {
                            ConditionIsMatch = false;
                        }
                    }
                    catch
                    {
                        ConditionIsMatch = false;
                    }
                }
                else if (RHSVal.StartsWith("LENGTH:"))//Added on 07feb2018 to check Length of value.
                {
                    // A right value such as "LENGTH:5" requires the visible text of LHSVal to have
                    // at least 5 non-whitespace characters. A non-integer after the prefix throws
                    // and yields false.
                    try
                    {

                        int parsedLength = System.Convert.ToInt32(RHSVal.Replace("LENGTH:", ""));

                        // CDATA start and end markers are stripped before RTF parsing.
                        if (LHSVal.Contains(Constant.PriorYearData.CDataStart))
                        {
                            LHSVal = LHSVal.Replace(Constant.PriorYearData.CDataStart, string.Empty);
                            LHSVal = LHSVal.Replace(Constant.PriorYearData.CDataEnd, string.Empty);
                        }

                        string strWithOutRTFVal = string.Empty;

                        // Entities are decoded first so that escaped RTF markup such as "&#92;"
                        // becomes real control characters for the parser.
                        LHSVal = HttpUtility.HtmlDecode(LHSVal);

                        try
                        {
                            // RtfTree extracts the plain text. If it throws, a WinForms
                            // RichTextBox is used as a second parser, and a failure there too is
                            // caught by the outer catch.
                            RtfTree rtf = new RtfTree();
                            rtf.LoadRtfText(LHSVal);



                            strWithOutRTFVal = rtf.Text.Replace("\n", "").Replace("\r", "");
                            // All whitespace is removed, so "a b\r\nc" counts as length 3.
                            strWithOutRTFVal = Regex.Replace(strWithOutRTFVal, @"\s+", "");
                        }
                        catch
                        {
                            RichTextBox rtfContent = new RichTextBox();
                            rtfContent.Rtf = LHSVal;

                            strWithOutRTFVal = rtfContent.Text.Replace("\n", "").Replace("\r", "");
                            strWithOutRTFVal = Regex.Replace(strWithOutRTFVal, @"\s+", "");
                        }


                        // parsedLength is already an int, so the second conversion leaves it
                        // unchanged.
                        if (strWithOutRTFVal.Length >= System.Convert.ToInt32(parsedLength))
                        {
                            ConditionIsMatch = true;
                        }
                        else
                        {
                            ConditionIsMatch = false;
                        }
                    }
                    catch
                    {
                        ConditionIsMatch = false;
                    }
                }
                else
                {
                    // Plain numeric ">=" uses the same double parsing.
                    bool LHSVal_Dbl = true, RHSVal_Dbl = true;
                    double result = -1;

                    if (double.TryParse(LHSVal, out result) == false)
                        LHSVal_Dbl = false;
                    if (double.TryParse(RHSVal, out result) == false)
                        RHSVal_Dbl = false;

                    if (LHSVal_Dbl && RHSVal_Dbl)
                    {
                        if (System.Convert.ToDouble(LHSVal) >= System.Convert.ToDouble(RHSVal))
                        {
                            ConditionIsMatch = true;
                        }
                    }
                    else
                    {
                        // A non-numeric operand makes ">=" match, as in the other numeric
                        // branches.
                        ConditionIsMatch = true; //Bug 28516 - Restriction on sum of the values in 2 other elements
                    }
                }
            }
            else if (Operator == ">")
            {
                //Added on 01feb2018 to check date
                if (RHSVal.StartsWith("DATE:"))
                {
                    // DATE: values here require the left date to be strictly after the given one.
                    try
                    {

                        DateTimeFormatInfo dateFormat = new DateTimeFormatInfo();
                        dateFormat.DateSeparator = "-";
                        dateFormat.ShortDatePattern = "yyyy-MM-dd";

                        string parsedDatestring = RHSVal.Split(':')[1];

                        if (DateTime.Compare(System.Convert.ToDateTime(LHSVal, dateFormat), System.Convert.ToDateTime(parsedDatestring, dateFormat)) > 0)
                        {
                            ConditionIsMatch = true;
                        }
                        else
                        {
                            ConditionIsMatch = false;
                        }
                    }
                    catch
                    {
                        ConditionIsMatch = false;
                    }
                }
                else
                {
                    // Numeric ">" comparison. It has no LENGTH: form; a "LENGTH:" right value is
                    // not a number and falls into the non-numeric case below.
                    bool LHSVal_Dbl = true, RHSVal_Dbl = true;
                    double result = -1;

                    if (double.TryParse(LHSVal, out result) == false)
                        LHSVal_Dbl = false;
                    if (double.TryParse(RHSVal, out result) == false)
                        RHSVal_Dbl = false;

                    if (LHSVal_Dbl && RHSVal_Dbl)
                    {
                        if (System.Convert.ToDouble(LHSVal) > System.Convert.ToDouble(RHSVal))
                        {
                            ConditionIsMatch = true;
                        }
                    }
                    else
                    {
                        // Either side being non-numeric makes ">" match.
                        ConditionIsMatch = true; //Bug 28516 - Restriction on sum of the values in 2 other elements
                    }
                }
            }

            // Stays false for unknown operators and for every comparison that did not set a match.
            return ConditionIsMatch;

        }

        /// <summary>
        /// Finds the full presentation role URI whose ElrPart(), compared case-insensitively,
        /// equals the trimmed strLink. Returns the first such URI, or an empty string if nothing
        /// matches or the extension presentation is blank.
        /// </summary>
        private string GetFullExtendedLinkName(string strLink)
        {
            string presLink = string.Empty;

            if (LoadExtensionTaxonomy.IsPresentationBlank() == false)
            {
                List<string> extLinks = LoadExtensionTaxonomy.GetExtendedPresentationRoleUris();

                foreach (var el in extLinks)
                {
                    // Both sides are lower-cased and only strLink is trimmed, so surrounding
                    // spaces in the stored URIs' ElrPart() would prevent a match.
                    if (el.ElrPart().ToLower() == strLink.Trim().ToLower())
                    {
                        presLink = el;
                        break;
                    }
                }
            }
            return presLink;
        }

        /// <summary>
        /// Returns the value of the first instance element named by the configured ScaleElementId
        /// that has a non-empty value. Elements with that name but an empty or null value are
        /// skipped in list order.
        /// </summary>
        private string GetInstanceScale(InstanceData insd)
        {
            string scaleElementValue = string.Empty;
            try
            {
                // With no scale element configured, the method returns an empty string without
                // searching the instance.
                if (CommonData._APPCONFIG.ScaleElementId != null && CommonData._APPCONFIG.ScaleElementId != string.Empty)
                {
                    string ScaleElement = CommonData._APPCONFIG.ScaleElementId;

                    // FindAll returns every element with a matching name, because the same element
                    // can appear more than once, for example under different contexts.
                    List<InstanceElement> retrievedresult = insd.insEls.FindAll(x => x.name == ScaleElement);

                    if (retrievedresult != null && retrievedresult.Count > 0)
                    {
                        foreach(var r in retrievedresult)
                        {
                            if (r.value != null && r.value != string.Empty)
                            {
                                scaleElementValue = r.value;
                                break;
                            }
                        }                        
                    }
                }
            }
            catch
            { }
            // Any exception during the lookup is swallowed, so callers get an empty string and
            // must treat that as "no scale".
            return scaleElementValue;
        }
    }
}
