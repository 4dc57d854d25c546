/*
 * Suggests tags for financial-statement labels by passing each label through a cascade of rule
 * sources. The sources are the current company's rules, the shared rules of the other companies in
 * DataStructure.CompanyMasterList, a rules workbook read over OLE DB from the dsRulesAutoTag
 * setting, and the synonym labels in DataStructure.LabelInformation. The cascades accept a
 * workbook or synonym result only when it holds exactly one tag. Texts are first normalised by
 * GetClearText and RemoveMinusSignInBrackets, then scored by CheckRulesByWordWithSequence or
 * CheckRulesByWordWithoutSequence, chosen by the AutoTagSequence setting, against 100 or the
 * AutoTagPercentage setting. Candidate tags are filtered through CheckPrimaryItemExist, which
 * reopens a second workbook on every call. Results go either into
 * DataStructure.SuggestedAutoTagList or, for a selected TX Text Control table, into
 * DimensionDataAutoTag entries carrying their domain members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using braroMex.IXVIVEL;
using braroMex.IXVIVEL.Classes;
using System.Data;
using System.Configuration;
using System.Data.OleDb;
using TXTextControl;
using braroMex.braroMexCore.Classes;

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionAutoTag
    {
        /// <summary>
        /// Declares a parameterless callback type with no return value.
        /// </summary>
        public delegate void ProgressPollingCheck4Autotagging();

        /// <summary>
        /// Looks only at the first row of the selected table and, within it, only at the cell whose
        /// Column is 1 and whose trimmed text is not empty. That label is tried against the rule
        /// sources in a fixed order, and the first source that yields a tag ends the search. The
        /// order is company rules at a threshold of 100, workbook rules at 100, synonyms at 100,
        /// then synonyms and workbook rules at the AutoTagPercentage threshold. An accepted label
        /// becomes a DimensionDataAutoTag appended to listDimensionData; a null cmpMstObject skips
        /// only the company step.
        /// </summary>
        public void AutotagSelectionCheckForAuto(List<DimensionDataAutoTag> listDimensionData, Table selectedTable, bool isNotesColExist, CompanyMaster cmpMstObject)
        {
            // Set when the company step yields a tag so the fallback chain is skipped; reset at
            // the end of each visited cell.
            bool isCompanyLabelFound = false;
            string tags = string.Empty;
            // Never changes, so every DimensionDataAutoTag created here gets DataColIndex 1, and
            // AddDimensionObject measures its column offset from 1.
            int figColCount = 1;

            // Exists is used as a loop: the delegate returns false on every path, so every cell of
            // the first row is visited and the call's result is discarded.
            selectedTable.Rows.First().Cells.Cast<TableCell>().ToList().Exists(
            delegate(TableCell cell)
            {
                /* To avoid checking in cells other than label text column */
                if (cell.Column == 1 && !string.IsNullOrEmpty(cell.Text.Trim()))
                {
                    string cellText = cell.Text.Trim();

                    /* Check and find company row label in the selected table */
                    if (cmpMstObject != null)
                    {
                        // Searches the current company's rules, then the shared rules of other
                        // companies, at a threshold of 100; returns the first element name found
                        // or an empty string.
                        tags = GetCompanyMasterRules(cmpMstObject, cellText, 100);
                        if (!string.IsNullOrEmpty(tags))
                        {
                            // The label cell is recorded with DataColIndex figColCount, and
                            // AddDimensionObject then scans the last row for domain members.
                            AddDimensionObject(listDimensionData, figColCount, cell, isNotesColExist, tags, selectedTable);
                            isCompanyLabelFound = true;
                        }
                    }

                    // Fallback chain when no company rule matched; each step runs only if every
                    // earlier step gave no single tag.
                    if (!isCompanyLabelFound)
                    {
                        /* Check same label from register input dataset */
                        if (!string.IsNullOrEmpty(cellText))
                        {
                            List<string> tagsList = new List<string>();
                            tags = string.Empty;
                            // Workbook rules at 100; the method returns null when the sheet has no
                            // rows, hence the null test below, and two or more tags count as no
                            // match.
                            tagsList = GetRuleFromInputDataset(cellText, 100);
                            if (tagsList != null && tagsList.Count == 1)
                            {
                                tags = tagsList[0];
                                AddDimensionObject(listDimensionData, figColCount, cell, isNotesColExist, tags, selectedTable);
                            }
                            else
                            {
                                /* Find all synonym rules which matches the label with 100% */
                                tagsList = GetSynonymMasterRules(cellText, 100);
                                // Only an unambiguous synonym match is taken; zero or several
                                // candidates leave tags empty, and the configured threshold is
                                // tried next.
                                if (tagsList != null && tagsList.Count == 1)
                                {
                                    tags = tagsList[0];
                                }
                                if (!string.IsNullOrEmpty(tags))
                                {
                                    AddDimensionObject(listDimensionData, figColCount, cell, isNotesColExist, tags, selectedTable);
                                }
                                else
                                {
                                    /* Find all synonym rules which matches the label with input percent weight fetched from App-config setting */
                                    double percentWeight;
                                    // If AutoTagPercentage is missing or not a number, TryParse
                                    // leaves 0, which is below 100, so the relaxed searches below
                                    // run with a threshold of 0.
                                    double.TryParse(ConfigurationManager.AppSettings["AutoTagPercentage"], out percentWeight);
                                    // At 100 or more the relaxed synonym search is skipped and
                                    // tagsList keeps the earlier result, whose count was not 1, so
                                    // no tag is taken from it.
                                    if (percentWeight < 100)
                                    {
                                        tagsList = GetSynonymMasterRules(cellText, percentWeight);
                                    }
                                    if (tagsList != null && tagsList.Count == 1)
                                    {
                                        tags = tagsList[0];
                                    }
                                    if (!string.IsNullOrEmpty(tags))
                                    {
                                        AddDimensionObject(listDimensionData, figColCount, cell, isNotesColExist, tags, selectedTable);
                                    }
                                    else
                                    {
                                        /* Check all register master input rules which matches the label with input percent weight fetched from App-config setting */
                                        if (percentWeight < 100)
                                        {
                                            // Last resort: workbook rules at the relaxed
                                            // threshold, again only with exactly one tag; if this
                                            // fails too, the cell gets no DimensionDataAutoTag.
                                            tagsList = GetRuleFromInputDataset(cellText, percentWeight);
                                            if (tagsList != null && tagsList.Count == 1)
                                            {
                                                tags = tagsList[0];
                                                AddDimensionObject(listDimensionData, figColCount, cell, isNotesColExist, tags, selectedTable);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Reset so the next visited cell starts the cascade from the company step.
                    isCompanyLabelFound = false;
                }
                return false;
            });
        }

        /// <summary>
        /// Records one tagged label as a DimensionDataAutoTag and then scans the last table row for
        /// the domain members of that dimension. The scan starts at the label cell's column plus an
        /// offset. The offset is the column of the first-row cell with empty text and the lowest
        /// column, minus colIndexData. For example, a label in column 1, colIndexData 1 and the
        /// first empty first-row cell in column 3 give an offset of 2 and a start at 3. If the
        /// first row has no empty cell, First() throws InvalidOperationException.
        /// </summary>
        public void AddDimensionObject(List<DimensionDataAutoTag> listDimensionData, int colIndexData, TableCell colCell, bool isNotesColExist, string tag, Table selectedTable)
        {
            DimensionDataAutoTag dimensionObject = new DimensionDataAutoTag();
            dimensionObject.PrimaryPresentationLabelCell = colCell;
            dimensionObject.DataColIndex = colIndexData;
            dimensionObject.IsNoteColumnExist = isNotesColExist;
            dimensionObject.PrimaryTag = tag;
            // Keeps the raw, untrimmed cell text, unlike the domain member labels below, which are
            // trimmed.
            dimensionObject.PrimaryPresentationLabel = colCell.Text;
            // The entry is appended before the scan because the start column is taken from
            // listDimensionData.Last(), which is this entry, and the member lookup searches the
            // same list.
            listDimensionData.Add(dimensionObject);

            /* Column offset from first data cell to first member cell */
            int colOffsetDifference = selectedTable.Rows.First().Cells.Where(a => a.Text.Equals(string.Empty)).OrderBy(b => b.Column).ToList().First().Column - colIndexData;

            /* Column offset from first data cell to first empty cell */
            int dmCellSelectedIndex = listDimensionData.Last().PrimaryPresentationLabelCell.Column + colOffsetDifference;

            /* To find all the domain members of the dimension */
            while (dmCellSelectedIndex > 0 && dmCellSelectedIndex < selectedTable.Columns.Count)
            {
                /* This is to ignore notes domain column cell and identify whether the cell is empty/null or not */
                if (dmCellSelectedIndex < selectedTable.Columns.Count && selectedTable.Rows.Last().Cells[dmCellSelectedIndex - 1].Text.EndsWith("(1)") && !string.IsNullOrEmpty(selectedTable.Rows.Last().Cells[dmCellSelectedIndex].Text.Trim()))
                {
                    // A column is taken as a member only when the last row's cell one index to the
                    // left ends with "(1)" and the cell at the current index has non-blank text.
                    // Other columns are stepped over without ending the loop, which runs while the
                    // index is above 0 and below Columns.Count.
                    TableCell cell = selectedTable.Rows.Last().Cells[dmCellSelectedIndex];
                    // Every entry whose DataColIndex equals this cell's Column gets the member;
                    // the delegate returns false so all entries are checked, and none changes when
                    // no index matches.
                    listDimensionData.Exists(delegate(DimensionDataAutoTag item)
                    {
                        if (item.DataColIndex == cell.Column)
                        {
                            item.IsNoteColumnExist = isNotesColExist;
                            // DomainMembers is created on the first member added to an entry.
                            if (item.DomainMembers == null)
                            {
                                item.DomainMembers = new List<DomainMemberAutoTag>();
                            }

                            // The member carries the same tag as the primary label, plus the
                            // trimmed cell text and the cell itself.
                            item.DomainMembers.Add(new DomainMemberAutoTag());
                            item.DomainMembers.Last().DomainMemberLabel = cell.Text.Trim();
                            item.DomainMembers.Last().DomainMemberTag = tag;
                            item.DomainMembers.Last().DomainMemberLabelCell = cell;
                        }
                        return false;
                    });
                }
                // Advances one column per pass whether or not a member was added, so the loop ends
                // once the index reaches Columns.Count.
                dmCellSelectedIndex++;
            }
        }

        /// <summary>
        /// For each label in labelList, finds every taxonomy element in dsTaxonomyLoader that has a
        /// label equal to it ignoring case, and adds that element's tag to
        /// DataStructure.SuggestedAutoTagList. The company step only chooses the path: when
        /// GetCompanyMasterRules returns a tag, the element's own ElementTag is added, not the
        /// returned name. Otherwise the element is skipped if its tag is already listed, and its
        /// labels are examined one by one. cmpMstObject is dereferenced by the company step, so it
        /// must not be null.
        /// </summary>
        public void AutotagCheckForAuto(List<string> labelList, CompanyMaster cmpMstObject)
        {
            string labelToBeSearched = string.Empty;
            for (int i = 0; i < labelList.Count; i++)
            {
                string currentLabel = labelList[i];
                // Fixed at 100, so only company rules scoring 100 decide which path an element
                // takes.
                double percentWeight = 100;
                // ToList takes the matching elements first; labels are compared through ToLower,
                // so the match ignores case under the current culture.
                foreach (ElementItem item in dsTaxonomyLoader.Element.Where(a => a.Label.Exists(b => b.Value.ToLower().Equals(currentLabel.ToLower()))).ToList())
                {
                    /* Check if label is from company master data table */
                    string cmpTags = GetCompanyMasterRules(cmpMstObject, currentLabel, percentWeight);
                    // An empty company result lets the taxonomy labels decide; a non-empty one
                    // adds the element tag in the else branch below without the duplicate check.
                    if (string.IsNullOrEmpty(cmpTags))
                    {
                        /* To ignore items which are already categorised as shared-items */
                        if (DataStructure.SuggestedAutoTagList.FindAll(x => x.ToLower().Equals(item.ElementTag.ToLower())).Count < 1)
                        {
                            // The loop stops at the first label that produces a suggestion, so
                            // each element adds its tag at most once on this path.
                            foreach (LabelItem label in item.Label)
                            {
                                if (!string.IsNullOrEmpty(label.Value))
                                {
                                    // A different label is cleaned and accepted if it is close to
                                    // any entry of labelList; the label equal to currentLabel is
                                    // accepted directly.
                                    if (!label.Value.ToLower().Equals(currentLabel.ToLower()))
                                    {
                                        labelToBeSearched = GetClearText(label.Value);
                                        labelToBeSearched = RemoveMinusSignInBrackets(labelToBeSearched);
                                        /* Find whether the current label has any matching rules from label list*/
                                        if (CheckIfLabelSearchMatches(labelList, labelToBeSearched))
                                        {
                                            DataStructure.SuggestedAutoTagList.Add(item.ElementTag);
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        DataStructure.SuggestedAutoTagList.Add(item.ElementTag);
                                        break;
                                        /* break should be given since we have found match for the current tag */
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        DataStructure.SuggestedAutoTagList.Add(item.ElementTag);
                    }
                }
            }
        }

        /// <summary>
        /// Tells whether label matches an entry of savedLabelList. An exact, case-sensitive entry
        /// matches at once. Otherwise an entry counts when one text contains the other ignoring
        /// case and their lengths differ by at most DataStructure.IgnoreCharacterDifferenceOf
        /// either way. For example, with a limit of 2, 'Revenue' and 'Revenues' match (lengths 7
        /// and 8), while 'Revenue' and 'Revenue from operations' do not (difference 16).
        /// </summary>
        private bool CheckIfLabelSearchMatches(List<string> savedLabelList, string label)
        {
            // Counts matching entries, but only whether the count is above zero affects the
            // result.
            int flagMatchCount = 0;
            if (!savedLabelList.Contains(label))
            {
                /* no exact text match exists */                                        
                savedLabelList.ForEach(delegate(string labelByIndexOf)
                {
                    // Containment in either direction, so a shorter saved label inside the new one
                    // also counts.
                    if ((labelByIndexOf.ToLower().IndexOf(label.ToLower()) >= 0) || (label.ToLower().IndexOf(labelByIndexOf.ToLower()) >= 0))
                    {
                        /* indexOf return -1 if no occurance */
                        if (labelByIndexOf.Length > 0 && label.Length > 0)
                        {
                            // Both subtractions must stay within the limit, which bounds the
                            // absolute length difference; the length check just above excludes
                            // empty strings, which IndexOf reports as found at position 0.
                            if (((labelByIndexOf.Length - label.Length) <= DataStructure.IgnoreCharacterDifferenceOf) && (label.Length - labelByIndexOf.Length) <= DataStructure.IgnoreCharacterDifferenceOf)
                            {
                                /* difference is < = DataStructure.IgnoreCharacterDifferenceOf */
                                flagMatchCount++;
                            }
                        }
                    }
                });
            }
            else
            { 
                /* if exact text match available in saved tags */
                flagMatchCount++;
            }

            if (flagMatchCount > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Suggests at most one tag per label into DataStructure.SuggestedAutoTagList without
        /// looking at a table. For each label it tries, in order, company rules at 100, workbook
        /// rules at 100, synonyms at 100, then synonyms and workbook rules at the AutoTagPercentage
        /// threshold, and finally the synonym search once more. The first step that gives a tag
        /// ends the chain. A label with no match adds nothing, and the same tag can be added for
        /// several labels.
        /// </summary>
        public void AutotagCheckForAutoOffline(List<string> labelList, CompanyMaster cmpMstObject)
        {
            List<string> tagsList = new List<string>();
            // Declared outside the loop and cleared at the end of each pass, so one label's tag
            // cannot make the next label skip its searches.
            string tags = string.Empty;
            double percentWeight;
            foreach (string label in labelList)
            {
                /* Check if label is from company master data table */
                percentWeight = 100;
                // cmpMstObject is dereferenced by GetCompanyMasterRules, so it must not be null
                // here.
                string cmpTags = GetCompanyMasterRules(cmpMstObject, label, percentWeight);
                if (!string.IsNullOrEmpty(cmpTags))
                {
                    tags = cmpTags;
                }

                /* Check all register master input rules which matches the label with 100% */
                if (string.IsNullOrEmpty(tags))
                {
                    tagsList = GetRuleFromInputDataset(label, percentWeight);
                    // Only a single workbook hit counts; several hits leave tags empty and the
                    // synonyms are tried next.
                    if (tagsList != null && tagsList.Count == 1)
                    {
                        tags = tagsList[0];
                    }
                }

                /* Find all synonym rules which matches the label with 100% */
                if (string.IsNullOrEmpty(tags))
                {
                    tagsList = GetSynonymMasterRules(label, percentWeight);
                    if (tagsList != null && tagsList.Count == 1)
                    {
                        tags = tagsList[0];
                    }
                }

                /* Find all synonym rules which matches the label with input percent weight fetched from App-config setting */
                if (string.IsNullOrEmpty(tags))
                {
                    // Read only when the searches at 100 failed; a missing or non-numeric setting
                    // gives 0.
                    double.TryParse(ConfigurationManager.AppSettings["AutoTagPercentage"], out percentWeight);
                    // At 100 or above, both relaxed searches are skipped.
                    if (percentWeight < 100)
                    {
                        tagsList = GetSynonymMasterRules(label, percentWeight);
                        if (tagsList != null && tagsList.Count == 1)
                        {
                            tags = tagsList[0];
                        }
                    }

                    /* Check all register master input rules which matches the label with input percent weight fetched from App-config setting */
                    if (string.IsNullOrEmpty(tags))
                    {
                        if (percentWeight < 100)
                        {
                            tagsList = GetRuleFromInputDataset(label, percentWeight);
                            if (tagsList != null && tagsList.Count == 1)
                            {
                                tags = tagsList[0];
                            }
                        }
                    }
                }
                // Reached only after the block above has run, so percentWeight holds the
                // configured value. This repeats the synonym search at that value, including when
                // it is 100 or more and the relaxed search was skipped.
                if (string.IsNullOrEmpty(tags))
                {
                    tagsList = GetSynonymMasterRules(label, percentWeight);
                    if (tagsList != null && tagsList.Count == 1)
                    {
                        tags = tagsList[0];
                    }
                }
                if (!string.IsNullOrEmpty(tags))
                {
                    // Only a found tag is added; the same tag may be added for several labels.
                    DataStructure.SuggestedAutoTagList.Add(tags);
                }
                tags = string.Empty;
            }
        }

        /// <summary>
        /// Returns the first element name whose rule label matches browsedText at percentToMatch,
        /// or an empty string. The current company's rules are searched first, but only when
        /// DataStructure.CompanyRegistrationNo equals cmpMstObject.CompanyRegNo ignoring case. If
        /// nothing is found, the rules flagged Shared of every other company in
        /// DataStructure.CompanyMasterList are searched. A rule counts only when its element name
        /// also passes CheckPrimaryItemExist.
        /// </summary>
        public string GetCompanyMasterRules(CompanyMaster cmpMstObject, string browsedText, double percentToMatch)
        {
            string tags = string.Empty;
            // Convert.ToBoolean gives false for a missing setting, which selects the
            // without-sequence check; a value that is not a boolean string throws FormatException.
            bool autotaggingSequence = Convert.ToBoolean(ConfigurationManager.AppSettings["AutoTagSequence"]);
            // Returning true from the delegate stops Exists at the first match.
            cmpMstObject.CompanyRules.Exists(delegate(CompanyRule rule)
            {
                string cmpRulesLbl = rule.Label;
                if (DataStructure.CompanyRegistrationNo.ToLower().Equals(cmpMstObject.CompanyRegNo.ToLower()) && !string.IsNullOrEmpty(browsedText))
                {
                    cmpRulesLbl = RemoveMinusSignInBrackets(cmpRulesLbl);
                    cmpRulesLbl = GetClearText(cmpRulesLbl);
                    // browsedText is reassigned here, so every later rule, and the other-company
                    // search below, sees the text cleaned again on top of every earlier pass.
                    browsedText = RemoveMinusSignInBrackets(browsedText);
                    browsedText = GetClearText(browsedText);
                    // CheckPrimaryItemExist comes last in the condition, so its workbook read
                    // happens only after the labels have matched.
                    if (autotaggingSequence && !string.IsNullOrEmpty(cmpRulesLbl) && !string.IsNullOrEmpty(browsedText) && CheckRulesByWordWithSequence(cmpRulesLbl, browsedText, percentToMatch) && CheckPrimaryItemExist(rule.ElementName))
                        /* Check for rules when autotagging needed with sequence */
                    {
                        tags = rule.ElementName;
                        return true;
                    }
                    if (!autotaggingSequence && !string.IsNullOrEmpty(cmpRulesLbl) && !string.IsNullOrEmpty(browsedText) && CheckRulesByWordWithoutSequence(cmpRulesLbl, browsedText, percentToMatch) && CheckPrimaryItemExist(rule.ElementName))
                        /* Check for rules when autotagging needed without sequence */
                    {
                        tags = rule.ElementName;
                        return true;
                    }
                }
                return false;
            });

            /* Find If the browsed text has any matching element tag in the rules of other companies */
            DataStructure.CompanyMasterList.Exists(delegate(CompanyMaster cmpMst)
            {
                // The empty-tags test stops later companies from being searched once one has
                // matched, because this outer delegate always returns false.
                if (string.IsNullOrEmpty(tags) && !cmpMst.CompanyRegNo.ToUpper().Equals(DataStructure.CompanyRegistrationNo.ToUpper()))
                {
                    // Stops at the first matching shared rule of this company.
                    cmpMst.CompanyRules.Exists(delegate(CompanyRule rule)
                    {
                        /* Find if the element tag has any shared attribute as true  */
                        if (rule.Shared)
                        {
                            string cmpRulesLbl = rule.Label;

                            /* Find If the browsed text has any matching rules with sequence as per App.Config setting */
                            if (!string.IsNullOrEmpty(browsedText))
                            {
                                cmpRulesLbl = RemoveMinusSignInBrackets(cmpRulesLbl);
                                cmpRulesLbl = GetClearText(cmpRulesLbl);
                                browsedText = RemoveMinusSignInBrackets(browsedText);
                                browsedText = GetClearText(browsedText);
                                if (autotaggingSequence && !string.IsNullOrEmpty(cmpRulesLbl) && !string.IsNullOrEmpty(browsedText) && CheckRulesByWordWithSequence(cmpRulesLbl, browsedText, percentToMatch) && CheckPrimaryItemExist(rule.ElementName))
                                    /* Check for rules when autotagging needed with sequence */
                                {
                                    tags = rule.ElementName;
                                    return true;
                                }

                                /* Find If the browsed text has any matching rules without sequence as per App.Config setting */
                                if (!autotaggingSequence && !string.IsNullOrEmpty(cmpRulesLbl) && !string.IsNullOrEmpty(browsedText) && CheckRulesByWordWithoutSequence(cmpRulesLbl, browsedText, percentToMatch) && CheckPrimaryItemExist(rule.ElementName))
                                    /* Check for rules when autotagging needed without sequence */
                                {
                                    tags = rule.ElementName;
                                    return true;
                                }
                            }
                        }
                        return false;
                    });
                }
                return false;
            });
            return tags;
        }

        /// <summary>
        /// Collects every matching element name instead of stopping at the first. Each delegate
        /// returns false, so all rules of the current company and all shared rules of the other
        /// companies are tested, and matches are appended to the caller's tags list, which is also
        /// returned. Unlike the string overload, browsedText is not cleaned here, other companies
        /// are searched even after a match, and one element name can be appended more than once.
        /// tags must be non-null whenever a rule matches.
        /// </summary>
        public List<string> GetCompanyMasterRules(CompanyMaster cmpMstObject, string browsedText, double percentToMatch, List<string> tags)
        {
            bool autotaggingSequence = Convert.ToBoolean(ConfigurationManager.AppSettings["AutoTagSequence"]);
            cmpMstObject.CompanyRules.Exists(delegate(CompanyRule rule)
            {
                string cmpRulesLbl = rule.Label;
                if (DataStructure.CompanyRegistrationNo.ToLower().Equals(cmpMstObject.CompanyRegNo.ToLower()) && !string.IsNullOrEmpty(browsedText))
                {
                    cmpRulesLbl = RemoveMinusSignInBrackets(cmpRulesLbl);
                    cmpRulesLbl = GetClearText(cmpRulesLbl);
                    if (autotaggingSequence && !string.IsNullOrEmpty(cmpRulesLbl) && !string.IsNullOrEmpty(browsedText) && CheckRulesByWordWithSequence(cmpRulesLbl, browsedText, percentToMatch) && CheckPrimaryItemExist(rule.ElementName))
                        /* Check for rules when autotagging needed with sequence */
                    {
                        tags.Add(rule.ElementName);
                        return false;
                    }
                    if (!autotaggingSequence && !string.IsNullOrEmpty(cmpRulesLbl) && !string.IsNullOrEmpty(browsedText) && CheckRulesByWordWithoutSequence(cmpRulesLbl, browsedText, percentToMatch) && CheckPrimaryItemExist(rule.ElementName))
                        /* Check for rules when autotagging needed without sequence */
                    {
                        tags.Add(rule.ElementName);
                        return false;
                    }
                }
                return false;
            });

            /* Find If the browsed text has any matching element tag in the rules of other companies */
            DataStructure.CompanyMasterList.Exists(delegate(CompanyMaster cmpMst)
            {
                // Every other company is visited, regardless of earlier matches.
                if (!cmpMst.CompanyRegNo.ToUpper().Equals(DataStructure.CompanyRegistrationNo.ToUpper()))
                {
                    cmpMst.CompanyRules.Exists(delegate(CompanyRule rule)
                    {
                        /* Find if the element tag has any shared attribute as true  */
                        if (rule.Shared)
                        {
                            string cmpRulesLbl = rule.Label;

                            /* Find If the browsed text has any matching rules as per AutoTagSequence setting */
                            if (!string.IsNullOrEmpty(browsedText))
                            {
                                cmpRulesLbl = RemoveMinusSignInBrackets(cmpRulesLbl);
                                cmpRulesLbl = GetClearText(cmpRulesLbl);

                                if (autotaggingSequence && !string.IsNullOrEmpty(cmpRulesLbl) && !string.IsNullOrEmpty(browsedText) && CheckRulesByWordWithSequence(cmpRulesLbl, browsedText, percentToMatch) && CheckPrimaryItemExist(rule.ElementName))
                                    /* Check for rules when autotagging needed with sequence */
                                {
                                    tags.Add(rule.ElementName);
                                    return false;
                                }

                                // In the without-sequence case the spaces are removed from both
                                // texts before scoring, which the current-company search above
                                // does not do.
                                if (!autotaggingSequence && !string.IsNullOrEmpty(cmpRulesLbl) && !string.IsNullOrEmpty(browsedText) && CheckRulesByWordWithoutSequence(cmpRulesLbl.Replace(" ", string.Empty), browsedText.Replace(" ", string.Empty), percentToMatch) && CheckPrimaryItemExist(rule.ElementName))
                                    /* Check for rules when autotagging needed without sequence */
                                {
                                    tags.Add(rule.ElementName);
                                    return false;
                                }
                            }
                        }
                        return false;
                    });
                }
                return false;
            });
            return tags;
        }

        /* To find tags from rules of input dataset */
        private List<string> GetRuleFromInputDataset(string documentBrowsedLabel, double percentMatch)
        {
            // Loads the whole rules workbook on every call and returns the Tags value of each row
            // whose cleaned LineItems text scores at least percentMatch against
            // documentBrowsedLabel. It returns null when the sheet has no rows. The workbook path
            // comes from the dsRulesAutoTag setting and is opened through the Jet OLE DB provider
            // with HDR=Yes, so the first sheet row is read as column headers.
            List<string> tagsList = new List<string>();
            DataRow[] drArr;

            /* Filter Input data set from App.config setting path */
            dsRulesInput.RulesDataTable tableInputData = new dsRulesInput.RulesDataTable();
            dsRulesInputTableAdapters.RulesTableAdapter tableAdapterInputData = new dsRulesInputTableAdapters.RulesTableAdapter();
            tableInputData.Reset();
            OleDbConnection olexls = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + ConfigurationManager.AppSettings["dsRulesAutoTag"] + ";Extended Properties=\"Excel 8.0;HDR=Yes;\"");
            tableAdapterInputData.Connection = olexls;
            tableAdapterInputData.Fill(tableInputData);
            // An empty sheet returns null rather than an empty list, which is why callers test for
            // null before Count.
            if (tableInputData.Rows.Count > 0)
            {
                drArr = tableInputData.Select();
            }
            else { return null; }
            if (drArr != null)
            {
                bool autotaggingSequence = Convert.ToBoolean(ConfigurationManager.AppSettings["AutoTagSequence"]);
                // The delegate returns false on every path, so all rows are checked and every
                // matching row adds its tag, duplicates included.
                Array.Exists(drArr, delegate(DataRow dr)
                {
                    string inputLineItem = GetClearText(Convert.ToString(dr["LineItems"]));
                    // documentBrowsedLabel is reassigned, so GetClearText is applied to it once
                    // per row, each time to the result of the previous pass.
                    documentBrowsedLabel = GetClearText(documentBrowsedLabel);
                    if (autotaggingSequence)
                    {
                        if (CheckRulesByWordWithSequence(inputLineItem, documentBrowsedLabel, percentMatch))
                        {
                            tagsList.Add(Convert.ToString(dr["Tags"]));
                            return false;
                        }
                    }
                    else
                    {
                        if (!autotaggingSequence)
                        {
                            if (CheckRulesByWordWithoutSequence(inputLineItem, documentBrowsedLabel, percentMatch))
                            {
                                tagsList.Add(Convert.ToString(dr["Tags"]));
                                return false;
                            }
                        }
                    }
                    return false;
                });
            }
            return tagsList;
        }

        /* To find tags from rules of element taxonomy */
        private List<string> GetSynonymMasterRules(string documentBrowsedLabel, double percentToMatch)
        {
            // Collects the ElementTag of every element in DataStructure.LabelInformation.Element
            // that has a non-empty label scoring percentToMatch or more against
            // documentBrowsedLabel, each tag once. The synonym labels are cleaned with
            // GetClearText and then RemoveMinusSignInBrackets, but documentBrowsedLabel is used as
            // received. The inner lambda returns false on every path, so the outer Exists never
            // stops early and all elements and labels are visited.
            List<string> tagsMatched = new List<string>();
            bool autotaggingSequence = Convert.ToBoolean(ConfigurationManager.AppSettings["AutoTagSequence"]);

            /* To find if the cell label has any synonym matching */
            DataStructure.LabelInformation.Element.Exists(delegate(ElementItem item)
            {
                /* Find matching labels of list of synonym for each primary item */
                if (item.Label.Exists(label =>
                {
                    if (!string.IsNullOrEmpty(label.Value))
                    {
                        string lbl = GetClearText(label.Value);
                        lbl = RemoveMinusSignInBrackets(lbl);

                        if (autotaggingSequence)
                        {
                            // Contains keeps each tag once, and with CheckPrimaryItemExist last,
                            // the workbook is read only for matching labels whose tag is not yet
                            // collected.
                            if (CheckRulesByWordWithSequence(lbl, documentBrowsedLabel, percentToMatch) && !tagsMatched.Contains(item.ElementTag) && CheckPrimaryItemExist(item.ElementTag))
                            {
                                tagsMatched.Add(item.ElementTag);
                                return false;
                            }
                            else { return false; }
                        }
                            
                        if (!autotaggingSequence)
                        {
                            if (CheckRulesByWordWithoutSequence(lbl, documentBrowsedLabel, percentToMatch) && !tagsMatched.Contains(item.ElementTag) && CheckPrimaryItemExist(item.ElementTag))
                            {
                                tagsMatched.Add(item.ElementTag);
                                return false;
                            }
                            else { return false; }
                        }
                    }
                        return false;
                    }))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });

            return tagsMatched;
        }

        /* To generate clear text with removal of spaces, special characters, new line characters */
        public string GetClearText(string OriginalText)
        {
            // Normalises a label for comparison; a null argument throws in the XText constructor.
            // XText.ToString gives the XML-escaped text. When SpaceString contains that escaped
            // text, or the raw text has an '&', the escaped form replaces the text, with
            // SpaceString removed, the single-quote entity turned back into an apostrophe and each
            // '&' turned into 'and'. A copy with some '(-' markers removed is then handed with the
            // text to RemoveEssentialWords.
            XText XmlOriginalText = new XText(OriginalText);

            string ReplaceStringForSingleQuote = @"&#x0027;";

            /* XmlOriginalText.ToString() returns xml display name having &#x000A; (NewLine), &#x000D; (CarriageReturn) etc. */
            if (DataStructure.SpaceString.Contains(XmlOriginalText.ToString()) || OriginalText.Contains("&"))
            {
                /* To remove blank spaces from Original text */
                OriginalText = XmlOriginalText.ToString().Replace(DataStructure.SpaceString, string.Empty);
                OriginalText = OriginalText.Replace(ReplaceStringForSingleQuote, "'");
                OriginalText = OriginalText.Replace("&", "and");
            }
            // Each listed character that occurs is replaced by a space, and the text then loses
            // all its spaces. For example, if ',' were in the list, 'Trade, other payables' would
            // become 'tradeotherpayables', with the first letter lowered only because it was a
            // capital.
            foreach (string b in DataStructure.SpecialCharcterList)
            {
                if (OriginalText.Contains(b))
                {
                    /*To convert first character to lower case */
                    if (char.IsUpper(OriginalText[0]) && OriginalText.Length > 1)
                    {
                        string sub1 = OriginalText.Substring(0, 1);
                        string sub2 = OriginalText.Substring(1);
                        sub1 = sub1.ToLower();
                        OriginalText = sub1 + sub2;
                    }

                    OriginalText = OriginalText.Replace(Convert.ToString(b)," ");
                    string str_plit_space = @"\s+";
                    string replacement = " ";
                    string OriginaText = Regex.Replace(OriginalText, str_plit_space, replacement);
                    OriginaText = OriginaText.Trim();
                    OriginalText = OriginaText.Replace(" ", string.Empty);
                }
            }

            /* get labels without removing minus for falg ignore */ 
            string ltemp = OriginalText;
         
            // ltemp copies the text at this point; when it ends with '))', '(-' markers are
            // stripped from the copy. For example, 'Tax (expense (-))' contains ' (-)' and becomes
            // 'Tax (expense ))'. RemoveEssentialWords uses the copy when it contains a digit.
            if (OriginalText.EndsWith("))"))
            {
                if (ltemp.Contains(" (-) "))
                {
                    ltemp = ltemp.Replace("(-", string.Empty);
                }
                if (ltemp.Contains(" (-)"))
                {
                    ltemp = ltemp.Replace("(-", string.Empty);
                }
                if (ltemp.Contains(" (- "))
                {
                    ltemp = ltemp.Replace("(-", string.Empty);
                }
                // Unlike the three checks above, this one removes the space before '(-' as well.
                if (ltemp.Contains(" (-"))
                {
                    ltemp = ltemp.Replace(" (-", string.Empty);
                }
            }
            /* For calling the method to remove all the Essential words which needs to be ignored for the comparison operation */
            OriginalText = RemoveEssentialWords(OriginalText, true, ltemp);
            return OriginalText;
        }

        /// <summary>
        /// Removes the DataStructure words NetGross, NetOf, GrossOf, Grossof and accumulated, then
        /// every character other than ASCII letters, digits and spaces, collapsing runs of
        /// whitespace. When the copy ltemp contains any digit, the result is replaced by that copy,
        /// with each '(-)' written as 'exchanger' and whitespace collapsed, so the removals above
        /// do not apply to such labels. When elementTable is false, only the final 'space' step
        /// runs.
        /// </summary>
        private string RemoveEssentialWords(string browsedText, bool elementTable, string ltemp)
        {
            /* To Check occurence of essential words and remove it */
            if (elementTable)
            {
                if (browsedText.ToLower().Contains(DataStructure.NetGross.ToLower()))
                {
                    browsedText = browsedText.Replace(DataStructure.NetGross, string.Empty);
                }
                if (browsedText.ToLower().Contains(DataStructure.NetOf.ToLower()))
                {
                    browsedText = browsedText.Replace(DataStructure.NetOf, string.Empty);
                }
                if (browsedText.ToLower().Contains(DataStructure.GrossOf.ToLower()))
                {
                    browsedText = browsedText.Replace(DataStructure.GrossOf, string.Empty);
                }
                if (browsedText.ToLower().Contains(DataStructure.Grossof.ToLower()))
                {
                    browsedText = browsedText.Replace(DataStructure.Grossof, string.Empty);
                }
                if (browsedText.ToLower().Contains(DataStructure.accumulated.ToLower()))
                {
                    browsedText = browsedText.Replace(DataStructure.accumulated, string.Empty);
                }

                /* To remove special words such as (-), (1), (2), (3) etc */
                bool flag = false;
                int indexof = 0;
                // flag is true only when the whole text equals DataStructure.notes, and it then
                // skips the special-character removal below.
                if (string.Equals(DataStructure.notes, browsedText))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                if (flag.Equals(true))
                {
                    indexof = browsedText.IndexOf(DataStructure.notes);
                }

                /* To remove special characters from the string */
                string strPattern = "[^a-z0-9 ]";
                // IgnoreCase lets the class accept capitals, so only characters outside A–Z, 0–9
                // and space are removed, accented letters included; for example 'Profit/(loss) for
                // year' becomes 'Profitloss for year'.
                Regex objNotNumeric = new Regex(strPattern, RegexOptions.IgnoreCase);
                if (objNotNumeric.IsMatch(browsedText) && (flag.Equals(false)))
                {
                    browsedText = objNotNumeric.Replace(browsedText, string.Empty);
                    string str_plit_space = @"\s+";
                    string replacement = " ";
                    string original = Regex.Replace(browsedText, str_plit_space, replacement);
                    browsedText = original.Trim();
                }

                if ((indexof > 0) && (flag.Equals(true)))
                {
                    string original = browsedText.Trim().Substring(0, indexof);
                    string notesOf = browsedText.Trim().Substring(indexof);
                    string strPattern1 = "[^a-z0-9 ]";
                    Regex objNotNumeric1 = new Regex(strPattern1, RegexOptions.IgnoreCase);
                    original = objNotNumeric1.Replace(original, string.Empty);
                    string str_plit_space3 = @"\s+";
                    string replacement3 = " ";
                    original = Regex.Replace(original, str_plit_space3, replacement3);
                    original = original.Trim();
                    string browsedTextRem = original + " " + notesOf;
                    browsedText = browsedTextRem;
                }

                /* To remove only (-) from the string operation */
                string str_exchange = @"\(-\)";
                // Each '(-)' in the copy becomes the word 'exchanger' before the digit test, so a
                // minus marker survives as letters.
                Regex rgx_exchange = new Regex(str_exchange);
                if (rgx_exchange.IsMatch(ltemp))
                {
                    string replacement_exchanger = "exchanger";
                    ltemp = rgx_exchange.Replace(ltemp, replacement_exchanger);
                }           
                string str_plit = @"\s+";
                string replacement_minus = " ";
                string original_minus = Regex.Replace(ltemp, str_plit, replacement_minus);
                string earlybrowsedText = original_minus.Trim();
                string strnum = "[0-9]";
                Regex objNotnum = new Regex(strnum);
                // A digit anywhere in the copy makes the copy the result, discarding the removals
                // done on browsedText; for example, a copy 'Note 12 (-) revenue' yields 'Note 12
                // exchanger revenue'.
                if (objNotnum.IsMatch(earlybrowsedText))
                {
                    browsedText = earlybrowsedText;                
                }             
            }
            // Runs whatever elementTable is: text containing 'space' in any case gets each
            // '<:br/>' turned into a space and its apostrophes removed.
            if (browsedText.ToLower().Contains("space"))
            {
                string lineBreak = "<:br/>";
                string singleQuote = "'";
                browsedText = browsedText.Replace(lineBreak, " ");
                browsedText = browsedText.Replace(singleQuote, string.Empty);
            }
            return browsedText;
        }

        private static char GetLowerCharacter(char szWord)
        {
            /* To find whether the text has alphanumeric values in it */
            Regex regexAlphaNumeric = new Regex(@"\p{L}");

            /* To convert the string to lowercase by default */
            if (!regexAlphaNumeric.IsMatch(szWord.ToString()))
            {
                // The letter test is negated, so letters are returned unchanged and only other
                // characters go through char.ToLower.
                szWord = char.ToLower(szWord);
            }
            return szWord;
        }

        /// <summary>
        /// Removes matches of DataStructure.RegularExpressionForRoundBracket and the literal
        /// 'Recoveryof', matched with exact casing. When the text ends with
        /// DataStructure.RoundBracketWithHyphen, every occurrence of it, not only the last, is
        /// replaced with '; '.
        /// </summary>
        public string RemoveMinusSignInBrackets(string browsedText)
        {
            /* browsedText could be lines or labels for matching */
            string temp = browsedText;

            /* To replace (-) by empty space */
            if (Regex.IsMatch(temp, DataStructure.RegularExpressionForRoundBracket))
            {
                temp = Regex.Replace(temp, DataStructure.RegularExpressionForRoundBracket, string.Empty);
            }
            if (temp.Contains("Recoveryof"))
            {
                temp = temp.Replace("Recoveryof", string.Empty);
            }

            /* Condition is used to remove minus in brackets if it is at end of label */
            if (temp.EndsWith(DataStructure.RoundBracketWithHyphen))
            {
                temp = temp.Replace(DataStructure.RoundBracketWithHyphen, "; ");
            }

            /* This is done to boost up the word weight as the ignore condition (unnecessary blank spaces and special character removal) was done 
             * twice and so it was getting reduced from 100 to 98.If both are same we can skip this line and use 100% only */
            if (browsedText.Equals(temp))
            {
                return browsedText;
            }
            return temp;
        }

        #region Autotagging Check for Text Similarity
        /// <summary>
        /// Scores how much of rules is covered by the pieces of cleared. CheckCloseMatch gives a
        /// starting weight from matching bracket content, LevenshteinDistance splits cleared into
        /// pieces, and SplittedWord adds each piece's length when rules contains it ignoring case.
        /// The sum becomes a percentage of rules.Length and is compared with percentToFind. For
        /// example, with no bracket weight, pieces 'gross' and 'profit' against rules 'grossprofit'
        /// give 5 + 6 = 11, and 11 / 11 * 100 = 100.
        /// </summary>
        private bool CheckRulesByWordWithSequence(string rules, string cleared, double percentToFind)
        {
            double wordWeight = 0;
            List<string> clearedSplittedWordList = new List<string>();
        
            /* this method is used to find the close match weight */
            CheckCloseMatch(ref rules, ref cleared, ref wordWeight);

            /* to split cleared line into splitted words */
            clearedSplittedWordList = LevenshteinDistance(cleared);

            /* to compare each split words with rules */
            foreach (string text in clearedSplittedWordList)
            {
                if (text.Length > 0)
                {
                    SplittedWord(rules, ref wordWeight, text);
                }
            }

            /* limit the word weight sum count */
            if (wordWeight > rules.Length)
            {
                // A weight above the length of rules is capped at 100; an empty rules with weight
                // 0 gives 0/0, which is NaN and fails the comparison.
                wordWeight = 100;
            }
            else
            {
                // For example, a weight of 9 against a 12-character rules gives 75, which passes a
                // threshold of 75 but not 100.
                wordWeight = (wordWeight / rules.Length) * 100;
            }

            if (wordWeight >= percentToFind)
            {
                return true;
            }
            else 
            {
                return false;
            }
        }

        /// <summary>
        /// Scores like the sequence variant, except that each piece found in rules by an exact,
        /// case-sensitive Contains adds its length a second time, so matches weigh double and the
        /// cap is reached sooner. For example, rules 'revenue' (7 characters) and a single piece
        /// 'revenue' give 7 from SplittedWord plus 7 here; 14 exceeds 7, so the score is 100.
        /// </summary>
        private bool CheckRulesByWordWithoutSequence(string rules, string cleared, double percentToFind)
        {
            double wordWeight = 0;
            List<string> clearedSplittedWordList = new List<string>();

            /* this method is used to find the close match weight */
            CheckCloseMatch(ref rules, ref cleared, ref wordWeight);

            /* to split cleared line into splitted words */
            clearedSplittedWordList = LevenshteinDistance(cleared);

            /* to compare each split words with rules */
            foreach (string text in clearedSplittedWordList)
            {
                if (text.Length > 0)
                {
                    SplittedWord(rules, ref wordWeight, text);
                    
                    // Single-character pieces pass through GetLowerCharacter, which leaves letters
                    // as they are, before the case-sensitive Contains.
                    string charText = text.Length == 1 ? GetLowerCharacter(Convert.ToChar(text)).ToString() : text;
                    if (rules.Contains(charText))
                    {
                        wordWeight = wordWeight + text.Length;
                    }
                }
            }

            /* limit the word weight sum count */
            if (wordWeight > rules.Length)
            {
                wordWeight = 100;
            }
            else
            {
                wordWeight = (wordWeight / rules.Length) * 100;
            }

            if (wordWeight >= percentToFind)
            {
                return true;
            }
            else 
            {
                return false;
            }
        }

        /// <summary>
        /// Sets wordWeight on every path, overwriting what it held: 0 unless both escaped texts
        /// contain DataStructure.ParenthesisStartString and ParenthesisEndString and the text
        /// between the first '(' and the next ')' is identical in both. In that case the weight is
        /// (6 - index of ')' in rules) + (6 - index of ')' in cleared). For 'a(x)' in both, ')' is
        /// at 3 and the weight is 3 + 3 = 6, while brackets further right give a negative start
        /// that lowers the score.
        /// </summary>
        private void CheckCloseMatch(ref string rules, ref string cleared, ref double wordWeight)
        {
            // The parenthesis test runs on the XML-escaped forms, while the extraction below uses
            // the raw strings and literal '(' and ')'.
            XText Xml_Cleared = new XText(cleared);
            XText Xml_rules = new XText(rules);

            /* To image text with brackets to extract the content between brackets */
            if (Xml_Cleared.ToString().Contains(DataStructure.ParenthesisStartString) &&
                 Xml_Cleared.ToString().Contains(DataStructure.ParenthesisEndString) &&
                 Xml_rules.ToString().Contains(DataStructure.ParenthesisStartString) &&
                 Xml_rules.ToString().Contains(DataStructure.ParenthesisEndString))
            {
                int iSIndex_c = cleared.IndexOf("(", 0) + 1;
                int iEindex_c = cleared.IndexOf(")", iSIndex_c);
                string extr_cleared = cleared.Substring(iSIndex_c, iEindex_c - iSIndex_c);

                int iSIndex_r = rules.IndexOf("(", 0) + 1;
                int iEindex_r = rules.IndexOf(")", iSIndex_r);
                string extr_rules = rules.Substring(iSIndex_r, iEindex_r - iSIndex_r);

                // Exact, case-sensitive comparison of the two bracket contents.
                if (extr_cleared.Equals(extr_rules))
                {
                    wordWeight = (6 - iEindex_r) + (6 - iEindex_c);
                }
                else
                {
                    wordWeight = 0;
                }
            }
            else
            {
                /* There seems to be no extra brackets other than minus signs in the text */
                wordWeight = 0;
            }
        }

        /// <summary>
        /// Adds the length of text to the running weight when inputRulesText contains it ignoring
        /// case; a single capital letter can also score through the case-sensitive first branch. A
        /// piece not found leaves the weight unchanged.
        /// </summary>
        private static void SplittedWord(string inputRulesText, ref double iWWt, string text)
        {           
            int indexOf = inputRulesText.ToLower().IndexOf(text.ToLower());
            if ((text.Length == 1) && (char.IsLetter(text[0])) && (char.IsUpper(text[0])) && (inputRulesText.Contains(text)))
            {
                iWWt = iWWt + text.Length;
            }
            else if (indexOf != -1)
            {
                iWWt = iWWt + text.Length;
            }
        }

        /// <summary>
        /// Breaks a string into the pieces that the scoring methods look up in the rules text. The
        /// text is trimmed and split on the '&lt;:br/&gt;' marker, and each segment is split into
        /// whitespace-separated words. Letters of a word are added one character at a time; a
        /// non-letter goes to injRSubString, which decides whether the scan goes on. A word is
        /// added whole when its segment is no longer than subinc. mLen is taken before trimming.
        /// </summary>
        private List<string> LevenshteinDistance(string saString)
        {
            /* mLen - The length of array/string */
            int mLen = saString.Length;

            /* split2fArray - The two dimentional Array which would be filled later based on the split character space */
            string[,] splitTwoDArray = new string[mLen, 50];

            /* splittedWordList - is the buffer used to store the value of split characters in the form of string */
            List<string> splittedWordList = new List<string>();

            /* startIndex - The start index of array/string */
            int startIndex = 0;

            /* Reomve starting or ending spaces of the lines in the selected paragraph */
            saString = saString.Trim();
            // '<:br/>' is the same line-break marker that RemoveEssentialWords turns into a space.
            string breakString = "<:br/>";
            string[] substring;
            if (saString.Contains(breakString))
            {
                substring = saString.Split(new string[] { breakString }, StringSplitOptions.None);
            }
            else
            {
                substring = saString.Split(new string[] { "<:br/>" }, StringSplitOptions.None);
            }

            /* To split the sub string in the form of words */
            for (int x = 0; x < substring.Length; x++)
            {
                /* Reomve starting or ending spaces of the sub string in the selected paragraph */
                substring[x] = substring[x].Trim();

                /* made this variable to one inorder to not to identify single words since length will be one. */
                int subinc = 1;
                // Words are split on runs of whitespace after trimming, so a non-blank segment
                // yields no empty words.
                string[] words = Regex.Split(substring[x], @"\s+");
                for (int ndx = 0; ndx < words.Length; ndx++)
                {
                    splitTwoDArray[x, ndx] = words[ndx].ToString().Trim();
                    // startIndex is shared by all words and segments and only moves forward,
                    // through injRSubString or a special character found at saString[startIndex];
                    // the loop is left through one of its break statements.
                    while (startIndex < mLen)
                    {
                        Regex regChar = new Regex(@"\p{L}");
                        if (regChar.IsMatch(words[ndx]))
                        {
                            foreach (char character in words[ndx].ToCharArray())
                            {
                                if (regChar.IsMatch(character.ToString()))
                                {
                                    splittedWordList.Add(character.ToString());
                                }
                                else
                                {
                                    // injRSubString receives the number of characters left after
                                    // startIndex; false ends the scan of this word, and true moves
                                    // startIndex one place on.
                                    if (!injRSubString(character, mLen - startIndex))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        startIndex = startIndex + 1;
                                    }
                                }
                            }
                        }

                        /* if sub string length is greater than subinc */
                        if (substring[x].Length > subinc)
                        {
                            /* if subinc is less than or equals to substring length then continue */
                            if (subinc <= substring[x].Length)
                            {
                                /* To split between fixed indexes using substringed */
                                char tmpSubString = saString[startIndex];
                                // A character from DataStructure.SpecialCharcterList at startIndex
                                // in the whole string becomes a one-character piece and ends the
                                // while loop for this word.
                                if (DataStructure.SpecialCharcterList.Contains(tmpSubString.ToString()))
                                {
                                    string mnop = new System.String(tmpSubString, 1);
                                    splittedWordList.Add(mnop);
                                    startIndex = startIndex + 1;
                                    break;
                                }
                            }
                            else
                            {
                                /* to split remaining sub string */
                                splittedWordList.Add(splitTwoDArray[x, ndx]);
                                subinc += 5;
                                break;
                            }
                        }
                        else
                        {
                            /* to split remaining sub string */
                            splittedWordList.Add(splitTwoDArray[x, ndx]);
                            break;
                        }
                    }
                    // subinc grows by each word's length, so a later word reaches the whole-word
                    // branch only when its segment is no longer than the running total.
                    subinc = subinc + words[ndx].Length;
                }
            }
            return splittedWordList;
        }

        /// <summary>
        /// Decides whether scanning continues past a non-letter character. When fewer than
        /// DataStructure.LabelSplitLevel1 characters remain, any character that is not uppercase
        /// lets it continue; otherwise only characters contained in DataStructure.LabelSplitLevel3
        /// do.
        /// </summary>
        private bool injRSubString(char tmpSubString, int mLen)
        {
            if (mLen < DataStructure.LabelSplitLevel1)
            {
                if (!char.IsUpper(tmpSubString))
                {
                    return true;
                }
            }
            else
            {
                if (DataStructure.LabelSplitLevel3.Contains(tmpSubString))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Reports whether a tag may be used for autotagging. With an empty current company
        /// registration number every tag passes. Otherwise a tag with no row in the shared list
        /// passes, and a tag with rows passes only when the first row's first column equals the tag
        /// and its second column converts to true. For example, a listed tag whose second column is
        /// false is rejected, while an unlisted tag is accepted.
        /// </summary>
        public bool CheckPrimaryItemExist(string tags)
        {
            /* Validation for tag check exist for each row */
            dsElementShared.AutoTagSharedListDataTable tablesharedlist = new dsElementShared.AutoTagSharedListDataTable();
            // A new adapter and OLE DB connection are created on every call; the workbook path
            // comes from ElementSharedListPath, and HDR=Yes reads the first sheet row as headers.
            dsElementSharedTableAdapters.AutoTagSharedListTableAdapter tableAdaptersharedlist = new dsElementSharedTableAdapters.AutoTagSharedListTableAdapter();
            OleDbConnection olexls1 = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + ConfigurationManager.AppSettings["ElementSharedListPath"] + ";Extended Properties=\"Excel 8.0;HDR=Yes;\"");
            tableAdaptersharedlist.Connection = olexls1;
            tableAdaptersharedlist.Fill(tablesharedlist);

            DataRow[] drArrsharedlist;
            // Apostrophes are doubled and null becomes empty, so the tag stays a single string
            // literal in the DataTable filter expression.
            drArrsharedlist = tablesharedlist.Select("Tag = '" + (tags ?? string.Empty).Replace("'", "''") + "'");

            bool tagcheckStatus = false;

            // Compares with string.Empty only, so a null registration number also takes this
            // branch.
            if (DataStructure.CompanyRegistrationNo != string.Empty)
            {
                if (drArrsharedlist.Length > 0)
                {
                    // Only the first returned row is checked; Equals compares the cell object with
                    // the tag string, so the cell must hold exactly that string.
                    if (drArrsharedlist[0][0].Equals(tags) && Convert.ToBoolean(drArrsharedlist[0][1]) == true)
                    {
                        tagcheckStatus = true;
                    }
                }
                else
                {
                    tagcheckStatus = true;
                }
            }
            else
            {
                tagcheckStatus = true;
            }
            return tagcheckStatus;
        }
    }
}
