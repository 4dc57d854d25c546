/*
 * Matches line-item labels from an imported document against several rule sources and writes the
 * resulting tags, labels, figures and note numbers back into layout regions of the active Excel
 * worksheet. Worksheet layouts are read through their placeholders into DataSets whose tables hold
 * LineItems and Tags columns. These tables feed both the per-company rule file that
 * SaveCompanyLabels rewrites and the lookups used while tagging. AutoTag walks the label column of
 * the selected TX Text Control cells, trying company rules, then synonym groups, then the input
 * dataset. It stores each outcome in the shared DataStructure.AutoMapResultTable, which must
 * already hold one row per source row, and then drops rows left without a tag.
 * LaunchImportSourceDcument opens an editor form whose AutoMap event routes a result table into
 * SetAutoMapSheetLayoutDetails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TXTextControl;
using System.Windows.Forms;
using braroMex.IXVIVEL.UI.UserControls;
using System.Data;
using braroMex.IXVIVEL.Classes;
using braroMex.braroMexCore.Classes;
using System.IO;
using TableCell = TXTextControl.TableCell;
namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// Has no fields of its own; every method reads or writes static state in DataStructure and
    /// CommonData, so instances are interchangeable and calls share results through
    /// AutoMapResultTable, InputDataSet and the loaded rule master objects.
    /// </summary>
    public class ActionAutoTag
    {
        #region DataSet

        /// <summary>
        /// This method generates the input dataset from the generated input excel document, which is further used
        /// for the matching of the company labels and system generated labels
        /// </summary>
        /// <returns>Input Dataset</returns>
        public DataSet CreateInputDatatableForSaveCompanyLabels(string companyRegNumber)
        {
            SheetEditorBL sheetBL = new SheetEditorBL();
            SheetDetails sheetDt = null;

            // Every worksheet in the open workbook is read, not only the active one, and each
            // layout carrying the "#PRMUSRLBL#" placeholder adds one table; when no layout has it,
            // the returned DataSet has zero tables.
            DataSet dsAutoMapInput = new DataSet();
            foreach (Microsoft.Office.Interop.Excel.Worksheet ws in CommonData._WORKBOOK.Worksheets)
            {
                sheetDt = sheetBL.GetSheetDetails(ws.Name, true, true);
                CreateSheetLayoutDataset(dsAutoMapInput, sheetBL, sheetDt, ws
                                           , "#PRMUSRLBL#");
            }
            return dsAutoMapInput;
        }
        public void SaveCompanyLabels(string companyRegNumber)
        {
            try
            {
                // Any exception raised while loading, merging or saving is caught by the empty
                // catch below and discarded, so the caller gets no signal that the save did not
                // happen.
                DataSet dtSave = CreateInputDatatableForSaveCompanyLabels(companyRegNumber);
                // Nothing is loaded or saved when no worksheet layout produced a table.
                if (dtSave != null && dtSave.Tables != null && dtSave.Tables.Count > 0)
                {
                    // Called before DataStructure.CompanyRuleFileName is used by the load below
                    // and by the save in CreateCompanymaster.
                    CommonUtil.GetCompanyRuleMasterFileName();
                    CompanyRuleMaster companyRuleList = ActionXMLSerializer<CompanyRuleMaster>.Load(DataStructure.CompanyRuleFileName, null);
                    if (companyRuleList != null)
                    {
                        // The company is found with a case-sensitive match on the registration
                        // number, whereas RunRulesForLabels looks companies up ignoring case.
                        CompanyMaster cmpMst = companyRuleList.CompanyMaster.Find(delegate(CompanyMaster cmpMstItem)
                        {
                            if (cmpMstItem.CompanyRegNo.Equals(companyRegNumber)) return true;
                            else return false;
                        });
                        if (cmpMst != null)
                        {
                            // SetCompanyMasterRules merges rows into the existing rules, but
                            // CreateCompanymaster then replaces cmpMst.CompanyRules with a list
                            // built only from dtSave, so the saved rules are exactly the dataset
                            // rows whose LineItems is non-empty.
                            SetCompanyMasterRules(cmpMst, dtSave);
                            CreateCompanymaster(cmpMst,companyRuleList, dtSave, companyRegNumber);
                        }
                        else
                        {
                            // A company not yet in the file gets a new entry appended to the
                            // loaded list, so the save writes it alongside every company already
                            // stored.
                            cmpMst = new CompanyMaster();
                            cmpMst.CompanyRegNo = companyRegNumber;
                            cmpMst.CompanyRules = new List<CompanyRule>();
                            SetCompanyMasterRules(cmpMst, dtSave);
                            if(cmpMst != null)
                            companyRuleList.CompanyMaster.Add(cmpMst);
                            CreateCompanymaster(cmpMst,companyRuleList, dtSave, companyRegNumber);
                        }
                    }
                    else
                    {
                        // With no rule file loaded, CreateCompanymaster builds a new root list
                        // that holds just this company.
                        CreateCompanymaster(null, companyRuleList, dtSave, companyRegNumber);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Merges each LineItems/Tags row into cmpMst.CompanyRules, which must not be null. A rule
        /// whose ElementName equals the row's Tags (case-sensitive) has its Label overwritten, even
        /// with an empty value. A row with no such rule is appended only when both Tags and
        /// LineItems are non-empty. Example: an existing rule {ElementName "X", Label "Sales"} and
        /// a row {Tags "X", LineItems "Revenue"} leave one rule labelled "Revenue", while a row
        /// {Tags "Y", LineItems ""} adds nothing.
        /// </summary>
        private void SetCompanyMasterRules(CompanyMaster cmpMst, DataSet dsAllSheetsLabelTag)
        {
            string tag = string.Empty;
            string val = string.Empty;
            CompanyRule crItemNew = new CompanyRule();
            foreach (DataTable dtItem in dsAllSheetsLabelTag.Tables)
            {
                foreach (DataRow dr in dtItem.Rows)
                {
                    // Convert.ToString turns DBNull into an empty string, so cells that were never
                    // filled do not throw here.
                    tag = Convert.ToString(dr["Tags"]);
                    val = Convert.ToString(dr["LineItems"]);
                    crItemNew = new CompanyRule();
                    // The Find predicate has a side effect: it writes the new label into the first
                    // matching rule and stops, so a null result means no rule carried this tag.
                    if (cmpMst.CompanyRules.Find(delegate(CompanyRule crItem)
                    {
                        if (dr != null)
                        {
                            if (!string.IsNullOrEmpty(tag) && crItem.ElementName.Equals(tag))
                            {
                                crItem.Label = val;
                                return true;
                            }
                        }
                        return false;
                    }) == null)
                    {
                        if (!string.IsNullOrEmpty(tag) && !string.IsNullOrEmpty(val))
                        {
                            crItemNew = new CompanyRule();
                            crItemNew.ElementName = tag;
                            crItemNew.Label = val;
                            cmpMst.CompanyRules.Add(crItemNew);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ensures a root list and a company entry exist, then overwrites the company's rules with
        /// one CompanyRule per row whose LineItems is non-empty. ElementName comes from Tags and
        /// Label from LineItems. Rows with empty LineItems are dropped even when they carry a tag.
        /// </summary>
        private void CreateCompanymaster(CompanyMaster cmpMst, CompanyRuleMaster companyRuleList,DataSet dtSave, string companyRegNumber)
        {
            if (companyRuleList == null)
            {
                companyRuleList = new CompanyRuleMaster();
                companyRuleList.CompanyMaster = new List<CompanyMaster>();
            }
            // A null cmpMst is created and appended here; a non-null one is expected to already
            // belong to companyRuleList, otherwise it would not be written out.
            if (cmpMst == null)
            {
                cmpMst = new CompanyMaster();
                companyRuleList.CompanyMaster.Add(cmpMst);
            }
            // The company's previous rule list is discarded outright rather than merged.
            cmpMst.CompanyRegNo = companyRegNumber;
            cmpMst.CompanyRules = new List<CompanyRule>();
            CompanyRule crItem = null;
            foreach (DataTable dtItem in dtSave.Tables)
            {
                foreach (DataRow dr in dtItem.Rows)
                {
                    if (!string.IsNullOrEmpty(Convert.ToString(dr["LineItems"])))
                    {
                        crItem = new CompanyRule();
                        crItem.ElementName = Convert.ToString(dr["Tags"]);
                        crItem.Label = Convert.ToString(dr["LineItems"]);
                        cmpMst.CompanyRules.Add(crItem);
                    }
                }

            }
            // The existing file is deleted and the whole CompanyRuleMaster is serialized back, so
            // every company in the list is persisted, not only this one.
            if (companyRuleList != null && File.Exists(DataStructure.CompanyRuleFileName)) File.Delete(DataStructure.CompanyRuleFileName);
            ActionXMLSerializer<CompanyRuleMaster>.Save(companyRuleList, DataStructure.CompanyRuleFileName, null);
        }

        #endregion
        #region AutoMap

        /// <summary>
        /// This method runs the matching logic on the selected cells and removes the rows for which no tag was found
        /// </summary>
        public void AutoTag(List<TableCell> selectedTable, bool isNotesColExist)
        {            
            // RunRulesForLabels indexes AutoMapResultTable by row position, so the table must
            // already hold a row for every selected source row. Pruning runs second so that row
            // positions stay stable while tags are being assigned.
            RunRulesForLabels(selectedTable, isNotesColExist);
           RemoveTagsNotFound();

        }

        private void RemoveTagsNotFound()
        {
            // Nothing happens when the result table is null or has no rows.
            if (DataStructure.AutoMapResultTable != null && DataStructure.AutoMapResultTable.Rows.Count > 0)
            {
                // Untagged rows are collected first and removed afterwards, because removing from
                // Rows while a foreach enumerates it would throw.
                List<DataRow> dtRow = new List<DataRow>();
                foreach (DataRow dr in DataStructure.AutoMapResultTable.Rows)
                {
                    if (string.IsNullOrEmpty(Convert.ToString(dr["Tags"])))
                    {
                        dtRow.Add(dr);
                    }
                }
                // Find is used only to visit every collected row; its predicate removes the row
                // and always returns false, so the search never stops early.
                dtRow.Find(delegate(DataRow dr)
                {
                    DataStructure.AutoMapResultTable.Rows.Remove(dr);
                    return false;
                });
            }
        }

        /// <summary>
        /// This method creates the result table for display with one empty row for each row of the selected table
        /// </summary>
        private void CreateResultantTable(Table selectedTable, bool isNotesColExist)
        {
            // Column layout is LineItems at 0 and Tags at 1, then NotesNumber at 2 when notes
            // exist, then one FigureValue column per remaining source column. Example: a 4-column
            // source with notes gives LineItems, Tags, NotesNumber, FigureValue2, FigureValue3.
            // Without notes it gives LineItems, Tags, FigureValue1, FigureValue2, FigureValue3.
            // Either way, 1-based source column c lands at result index c.
            DataStructure.AutoMapResultTable = new DataTable("AutoMap Result");
            DataStructure.AutoMapResultTable.Columns.Add("LineItems");
            DataStructure.AutoMapResultTable.Columns.Add("Tags");
            if (isNotesColExist)
                DataStructure.AutoMapResultTable.Columns.Add("NotesNumber");
            for (int i = 0; i < selectedTable.Columns.Count; i++)
            {
                if (isNotesColExist)
                {
                    if (i <= 1)
                        continue;
                }
                else
                {
                    if (i <= 0)
                        continue;
                }
                DataStructure.AutoMapResultTable.Columns.Add("FigureValue" + i);
            }
            // One blank row per source row keeps result row index equal to source row minus one,
            // which RunRulesForLabels and FillNumericData rely on.
            for (int i = 0; i < selectedTable.Rows.Count; i++)
            {
                DataRow dr = DataStructure.AutoMapResultTable.NewRow();
                DataStructure.AutoMapResultTable.Rows.Add(dr);
            }
        }

        /// <summary>
        /// this method will check company rules and other rules for labels and will set the tag accordingly
        /// </summary>
        private void RunRulesForLabels(List<TableCell> selectedTable, bool isNotesColExist)
        {
            Dictionary<string, string> autoMapOutPutDataset = new Dictionary<string, string>();
            foreach (TableCell cell in selectedTable)
            {
                // Only cells in the first (label) column drive matching; value cells are copied by
                // FillNumericData once the row's label has been handled. TX Text Control rows and
                // columns count from 1, hence the minus one to reach the result row, with
                // LineItems at index 0 and Tags at index 1.
                if (cell.Column == 1)
                {
                    bool isCompanyLabelFound = false;
                    int rowNum = cell.Row - 1;
                    int colLineItem = cell.Column - 1;
                    int colTag = cell.Column;
                    if (cell.Length > 0)
                    {
                        // The trimmed text is used for every comparison, while the untrimmed cell
                        // text is what gets stored in LineItems.
                        string documentBrowsedLabel = cell.Text;
                        documentBrowsedLabel = documentBrowsedLabel.Trim();
                        DataStructure.AutoMapResultTable.Rows[rowNum][colLineItem] = cell.Text;
                        // Step 1 uses the company rules for DataStructure.CompanyRegistrationNo,
                        // matching the registration number ignoring case.
                        if (DataStructure.CompanyRuleMasterObject != null && DataStructure.CompanyRuleMasterObject.CompanyMaster != null && DataStructure.CompanyRuleMasterObject.CompanyMaster.Count() >= 0 && !string.IsNullOrEmpty(documentBrowsedLabel))
                        {
                            CompanyMaster cmpItem = DataStructure.CompanyRuleMasterObject.CompanyMaster.Find(delegate(CompanyMaster item)
                            {
                                if (item.CompanyRegNo.ToLower().Equals(DataStructure.CompanyRegistrationNo.ToLower()))
                                {
                                    return true;
                                }
                                else
                                    return false;
                            });
                            if (cmpItem != null)
                            {

                                // A company rule matches when its label, after GetClearText,
                                // equals the browsed label ignoring case and its ElementName
                                // appears as a Tags value in InputDataSet. Exists stops at the
                                // first such rule. The browsed label itself is only trimmed here
                                // and not passed through GetClearText.
                                cmpItem.CompanyRules.Exists(delegate(CompanyRule rule)
                                {
                                    string cmpRuleCompareVal = rule.Label;
                                    cmpRuleCompareVal = GetClearText(cmpRuleCompareVal);
                                    if (cmpRuleCompareVal.ToLower().Equals(documentBrowsedLabel.ToLower()) && CheckPrimaryItemExist(rule.ElementName))
                                    {
                                        isCompanyLabelFound = true;
                                        // The matched ElementName becomes the row's tag, and the
                                        // row's values are copied straight away.
                                        DataStructure.AutoMapResultTable.Rows[rowNum][colTag] = rule.ElementName;
                                        FillNumericData(selectedTable, rowNum, isNotesColExist);
                                        return true;
                                    }
                                    else
                                        return false;
                                });
                            }
                        }
                        // Step 2 uses the synonym groups and runs for every unmatched non-empty
                        // label. It may store an empty string, which the next step treats as no
                        // tag.
                        if (!isCompanyLabelFound && !string.IsNullOrEmpty(documentBrowsedLabel))
                        {
                            DataStructure.AutoMapResultTable.Rows[rowNum][colTag] = GetSynonymMasterRules(documentBrowsedLabel);
                            FillNumericData(selectedTable, rowNum, isNotesColExist);
                        }
                        // Step 3 is an exact, case-insensitive lookup of the trimmed label among
                        // InputDataSet's LineItems, taking that row's Tags.
                        if (isCompanyLabelFound == false && string.IsNullOrEmpty(Convert.ToString(DataStructure.AutoMapResultTable.Rows[rowNum][colTag])))
                        {
                            DataStructure.AutoMapResultTable.Rows[rowNum][colTag] = GetDataFromInputDataset(documentBrowsedLabel);
                            FillNumericData(selectedTable, rowNum, isNotesColExist);
                        }
                        // A row that ends up untagged is shaded BlanchedAlmond whenever
                        // InputDataSet has at least one table, because CheckIfPrimaryExist returns
                        // false for an empty tag.
                        if (string.IsNullOrEmpty(Convert.ToString(DataStructure.AutoMapResultTable.Rows[rowNum][colTag])) && cell.Row >= 1)
                        {
                            if (DataStructure.InputDataSet != null)
                            {
                                foreach (DataTable dtItem in DataStructure.InputDataSet.Tables)
                                {
                                    if (!CheckIfPrimaryExist(Convert.ToString(DataStructure.AutoMapResultTable.Rows[rowNum][colTag]), dtItem))
                                        cell.CellFormat.BackColor = System.Drawing.Color.BlanchedAlmond;
                                }
                            }
                        }
                        else if (cell.Row >= 1)
                        {
                            // For a tagged row the shade is recomputed per input table, and each
                            // pass overwrites the previous one. The final colour therefore
                            // reflects only the last table in InputDataSet: white if that table
                            // has the tag, BlanchedAlmond otherwise.
                            if (DataStructure.InputDataSet != null)
                            {
                                foreach (DataTable dtItem in DataStructure.InputDataSet.Tables)
                                {
                                    if (!CheckIfPrimaryExist(Convert.ToString(DataStructure.AutoMapResultTable.Rows[rowNum][colTag]), dtItem))
                                    {
                                        cell.CellFormat.BackColor = System.Drawing.Color.BlanchedAlmond;
                                    }
                                    else
                                    {
                                        cell.CellFormat.BackColor = System.Drawing.Color.White;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// this method will fill the numeric data after rule execution
        /// </summary>
        private void FillNumericData(List<TableCell> selectedTable, int rowNum, bool isNotesColExist)
        {
            string strFigureVal;
            // Copies every non-empty cell to the right of the label column in source row rowNum +
            // 1 into the result column with the same number as the cell's 1-based column, after
            // GetClearText. With the layout from CreateResultantTable, source column 2 lands in
            // NotesNumber when notes exist and in FigureValue1 otherwise. The whole selection is
            // scanned on each call, and a row may be filled again when more than one rule step
            // runs for it.
            foreach (TableCell cell in selectedTable)
            {
                if (cell.Row == rowNum + 1)
                {
                    if (cell.Column > 1 && cell.Length > 0)
                    {
                        strFigureVal = cell.Text;
                        strFigureVal = GetClearText(strFigureVal);
                        DataStructure.AutoMapResultTable.Rows[rowNum][cell.Column] = strFigureVal;
                    }
                }
            }
           
            
        }

        /// <summary>
        /// Get Allowed characters as per the allowed character configuaration settings
        /// </summary>
        /// <param name="textLineItem"></param>
        /// <returns></returns>
        private string GetClearText(string textLineItem)
        {

            // Keeps only characters whose code falls inside at least one CodeFrom to CodeTo range
            // of DataStructure.AllowedCharsObject and drops the rest. Example with the single
            // range 48 to 57: "1,234" becomes "1234". Null or empty input, or no configured
            // ranges, returns the input unchanged. Input with no allowed character at all becomes
            // an empty string.
            StringBuilder sb = new StringBuilder();
            try
            {
                if (!string.IsNullOrEmpty(textLineItem) && DataStructure.AllowedCharsObject != null&& DataStructure.AllowedCharsObject.Items!=null && DataStructure.AllowedCharsObject.Items.Count >0 )
                {
                    char chrCurrent;
                    foreach (char chr in textLineItem)
                    {
                        chrCurrent = chr;
                        foreach(Classes.Characters item in DataStructure.AllowedCharsObject.Items)
                        {
                            int chrAsc= Convert.ToInt32(chr);
                            if( chrAsc>= item.CodeFrom && chrAsc <=item.CodeTo)
                            {
                                sb.Append(chr);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    return textLineItem;
                }
            }
            finally { }
            
            return sb.ToString();
        }

        /// <summary>
        /// this function will get the data from the input dataset for primary tag
        /// </summary>
        /// <returns></returns>
        private object GetDataFromInputDataset(string documentBrowsedLabel)
        {
            // Returns the Tags value of the first row, in any InputDataSet table, whose LineItems
            // equals the label ignoring case, or an empty string. Tables are searched in order, so
            // an earlier table wins when a label repeats. Each table needs both LineItems and Tags
            // columns.
            if (DataStructure.InputDataSet != null && DataStructure.InputDataSet.Tables.Count > 0)
            {
                foreach (DataTable dtItem in DataStructure.InputDataSet.Tables)
                {
                    foreach (DataRow dr in dtItem.Rows)
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(dr["LineItems"])) && dr["LineItems"].ToString().ToLower().Equals(documentBrowsedLabel.ToLower()))
                        {
                            return Convert.ToString(dr["Tags"]);
                        }
                    }
                }
            }
            return string.Empty;
        }


        /// <summary>
        /// this function will check whether the primary tag exists in the input dataset
        /// </summary>
        /// <returns></returns>
        private bool CheckPrimaryItemExist(string primaryItem)
        {
            // True when any table in InputDataSet has a row whose Tags equals primaryItem ignoring
            // case; false when InputDataSet is null or has no tables. This limits company rules to
            // tags that exist in the worksheet layouts.
            if (DataStructure.InputDataSet != null && DataStructure.InputDataSet.Tables.Count > 0)
            {

                foreach (DataTable dtItem in DataStructure.InputDataSet.Tables)
                {
                    foreach (DataRow dr in dtItem.Rows)
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(dr["Tags"])) && dr["Tags"].ToString().ToLower().Equals(primaryItem.ToLower()))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }



        /// <summary>
        /// this method will check the Synonymns masters rules and will set tags
        /// </summary>
        private string GetSynonymMasterRules(string documentBrowsedLabel)
        {
            // The browsed label and each saved synonym both pass through GetClearText before
            // comparison, so the allowed-character configuration affects both sides of the match.
            documentBrowsedLabel = GetClearText(documentBrowsedLabel);
            if (!string.IsNullOrEmpty(documentBrowsedLabel))
            {
                if (DataStructure.SynonymsRuleMasterObject != null && DataStructure.SynonymsRuleMasterObject.Group.Count > 0)
                {
                    // Only the first synonym group whose ExtendedLinkID equals
                    // DataStructure.ExtendedLinkID, ignoring case, is searched.
                    GroupItem selectedGroup = DataStructure.SynonymsRuleMasterObject.Group.Find(delegate(GroupItem grpItem)
                    {
                        if (grpItem.ExtendedLinkID.ToLower().Equals(DataStructure.ExtendedLinkID.ToLower()))
                        {
                            return true;
                        }
                        else
                            return false;
                    });
                    if (selectedGroup != null && selectedGroup.Element != null && selectedGroup.Element.Count > 0)
                    {
                        // Returns the ElementTag of the first element that has any non-empty label
                        // equal to the browsed label ignoring case, or matching it word by word.
                        // Element order therefore decides which tag wins when several match.
                        ElementItem elementItem = selectedGroup.Element.Find(delegate(ElementItem item)
                        {
                            if (item.Label.Exists(delegate(LabelItem label)
                            {
                                if (!string.IsNullOrEmpty(label.Value))
                                {
                                    string savedLabel = GetClearText(label.Value);
                                    if (savedLabel.ToLower().Equals(documentBrowsedLabel.ToLower())) return true;
                                    else return CheckSynonymMasterRulesByWord(savedLabel, documentBrowsedLabel);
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
                        if (elementItem != null)
                        {
                            return elementItem.ElementTag;
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// checks synonyms by matching each word for more accurate result
        /// </summary>
        /// <param name="savedLabel"></param>
        /// <param name="documentBrowsedLabel"></param>
        /// <returns></returns>
        private bool CheckSynonymMasterRulesByWord(string savedLabel, string documentBrowsedLabel)
        {
            // Falls back to comma, hyphen, space and underscore as delimiters, and stores them in
            // DataStructure so later calls reuse them.
            if (DataStructure.DelimitersForLabelSplitCheck == null) DataStructure.DelimitersForLabelSplitCheck = new string[] { ",", "-", " ", "_" };
            List<string> labelList = documentBrowsedLabel.Split(DataStructure.DelimitersForLabelSplitCheck, StringSplitOptions.RemoveEmptyEntries).ToList();
            List<string> savedLabelList = savedLabel.Split(DataStructure.DelimitersForLabelSplitCheck, StringSplitOptions.RemoveEmptyEntries).ToList();
            // A browsed word counts as matched when savedLabelList contains it exactly, which is a
            // case-sensitive test. It also counts when either word contains the other ignoring
            // case and their lengths differ by no more than
            // DataStructure.IgnoreCharacterDifferenceOf. Example with a difference of 1: "Total
            // revenue" against saved "Total revenues" matches "Total" exactly and "revenue" inside
            // "revenues" with a one-character gap, so 2 of 2 words match.
            int flagMatchCount = 0;
            // Find is used only to visit every browsed word; the predicate always returns false,
            // so no word ends the loop early.
            labelList.Find(delegate(string label)
            {
                if (savedLabelList.Contains(label))
                    flagMatchCount++;
                else if (savedLabelList.Exists(delegate(string labelByIndexOf)
                {
                    if (labelByIndexOf.ToLower().IndexOf(label.ToLower()) >= 0 || label.ToLower().IndexOf(labelByIndexOf.ToLower()) >= 0)
                        if (labelByIndexOf.Length > 0 && label.Length > 0)
                            if (!(((labelByIndexOf.Length - label.Length) > DataStructure.IgnoreCharacterDifferenceOf) || ((label.Length - labelByIndexOf.Length) > DataStructure.IgnoreCharacterDifferenceOf)))
                                return true;
                    return false;
                }))
                    flagMatchCount++;
                return false;
            });
            // Every browsed word must match, while extra saved words are allowed. A label made
            // only of delimiters splits into no words and so returns true.
            if (labelList.Count == flagMatchCount)
                return true;
            else
                return false;

        }
        #endregion
        #region ImportSourceDocument
        internal void LaunchImportSourceDcument()
        {
            // Defaults to a single-space delimiter and no character difference. Configured
            // delimiters are separated by '~', and the character difference is read only when a
            // delimiter string is configured.
            string[] delimiters = new string[] { " ".ToString() };
            int charDifference = 0;
            if (DataStructure.CustomConfigureAppObject != null)
            {
                if (DataStructure.CustomConfigureAppObject.AutoMappingLiterals != null)
                {
                    if (!string.IsNullOrEmpty(DataStructure.CustomConfigureAppObject.AutoMappingLiterals.Delimeter))
                    {
                        delimiters = DataStructure.CustomConfigureAppObject.AutoMappingLiterals.Delimeter.Split('~');
                        if (!string.IsNullOrEmpty(Convert.ToString(DataStructure.CustomConfigureAppObject.AutoMappingLiterals.IgnoreCharacterDifference)))
                            charDifference = DataStructure.CustomConfigureAppObject.AutoMappingLiterals.IgnoreCharacterDifference;
                    }
                }
            }
            // The editor is bound to the active sheet's extended link and to the company number
            // held by ActionScopingQuestion, and it starts with an empty DataSet.
            if (CommonData._WORKBOOK.ActiveSheet != null)
            {
                Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
                SheetEditorBL sheetBL = new SheetEditorBL();
                SheetDetails sheetDt = sheetBL.GetSheetDetails(ws.Name, true, true);
                FrmHtmlEditor objCustomEditor = new FrmHtmlEditor("Import source documents", new DataSet(), ActionScopingQuestion.GetInstance().CompanyRegisterationNo, sheetDt.ExtendedLink, delimiters, charDifference);
                // Both events are wired before Show, which opens the form without blocking, so
                // results reach this class only through these handlers.
                objCustomEditor.DragDropAutoMap += new FrmHtmlEditor.DragDropTextEditor(OnDragDropEditorText);
                objCustomEditor.AutoMap += new FrmHtmlEditor.AutoMapTextEditor(obj_AutoMap);
                objCustomEditor.Show();
            }
        }
        /// <summary>
        /// Action method for AutoTag in editor
        /// </summary>
        /// <param name="table"></param>
        void obj_AutoMap(bool isNotes, DataTable table)
        {
            // The active sheet is resolved each time the event fires, so results land on whichever
            // sheet is active at that moment. A null target cell is passed so that every layout on
            // that sheet is considered.
            Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
            SheetEditorBL sheetBL = new SheetEditorBL();
            SheetDetails sheetDt = sheetBL.GetSheetDetails(ws.Name, true, true);
            SetAutoMapSheetLayoutDetails(null, sheetBL, sheetDt, ws, table, isNotes);
            sheetBL = null;
            sheetDt = null;
            ws = null;
        }
        /// <summary>
        /// This method generates the dataset from the layouts of the worksheet on the basis of the primary placeholder
        /// </summary>
        /// <returns>Dataset</returns>
        internal DataSet CreateSheetLayoutDataset(DataSet dsAutoMapInput, SheetEditorBL sheetBL, SheetDetails sheetDt, Microsoft.Office.Interop.Excel.Worksheet ws
            , string primaryPlaceHolder)
        {

            // Adds one LineItems/Tags table to dsAutoMapInput for each layout that contains the
            // given placeholder, and returns the same DataSet instance. It returns the argument
            // untouched when any argument is null.
            Placeholder primary = null;
            DataTable dtLayout = null;
            string primaryTagCellVal = string.Empty;
            string labelCellVal = string.Empty;
            if (sheetDt != null && sheetBL != null && dsAutoMapInput != null)
            {

                foreach (LayoutDetails layoutDt in sheetDt.Layouts)
                {
                    primary = null;
                    // A fresh table is created per layout, so the DataSet ends up with one table
                    // per qualifying layout, in layout order.
                    dtLayout = new DataTable();
                    dtLayout.Columns.AddRange(new DataColumn[] { new DataColumn("LineItems"), new DataColumn("Tags") });

                    foreach (Placeholder ph in layoutDt.Placeholders)
                    {

                        // The first placeholder with a matching ID is the one used.
                        if (ph.PlaceholderId.Equals(primaryPlaceHolder)) primary = ph;
                        if (primary != null)
                        {
                            break;
                        }
                    }

                    if (primary == null)
                        continue;
                    // A single-column placeholder is read downwards: the label comes from column A
                    // and the tag text from the placeholder's column on the same row. For example,
                    // StartCol "C" with rows 5 to 7 reads A5 and C5 through A7 and C7.
                    if (primary.StartCol == primary.EndCol)
                    {
                        for (int i = primary.StartRow; i <= primary.EndRow; i++)
                        {
                            labelCellVal = Convert.ToString(ws.get_Range("A" + i, Type.Missing).Value2);
                            if (!string.IsNullOrEmpty(labelCellVal))
                            {
                                SplitHashAndRemoveAtTheRate(ref labelCellVal);
                            }
                            primaryTagCellVal = Convert.ToString(ws.get_Range(primary.StartCol + i, Type.Missing).Value2);
                            if (!string.IsNullOrEmpty(primaryTagCellVal))
                            {
                                RemoveOpeningSquareBracketSubstring(ref primaryTagCellVal);
                            }
                            // SetDatatableRow stores its second argument under Tags and its third
                            // under LineItems, so the column-A text goes to Tags and the
                            // placeholder text goes to LineItems.
                            SetDatatableRow(dtLayout, labelCellVal, primaryTagCellVal);

                        }
                    }
                    else
                    {
                        // A multi-column placeholder is read across by stepping column letters
                        // through their character codes, so only single-letter columns A to Z are
                        // reachable. The label comes from three rows above the layout's start row,
                        // and the tag text from the placeholder's start row. For example, columns
                        // C to E with layout StartRow 10 and placeholder StartRow 12 read C7/C12,
                        // D7/D12 and E7/E12.
                        for (int i = ((int)primary.StartCol.ToCharArray()[0]); i <= ((int)primary.EndCol.ToCharArray()[0]); i++)
                        {
                            labelCellVal = Convert.ToString(ws.get_Range(((char)i) + (layoutDt.StartRow - 3).ToString(), Type.Missing).Value2);
                            if (!string.IsNullOrEmpty(labelCellVal))
                            {
                                SplitHashAndRemoveAtTheRate(ref labelCellVal);
                            }
                            primaryTagCellVal = Convert.ToString(ws.get_Range(((char)i) + (primary.StartRow).ToString(), Type.Missing).Value2);
                            if (!string.IsNullOrEmpty(primaryTagCellVal))
                            {
                                RemoveOpeningSquareBracketSubstring(ref primaryTagCellVal);
                            }
                            SetDatatableRow(dtLayout, labelCellVal, primaryTagCellVal);

                        }
                    }

                    dsAutoMapInput.Tables.Add(dtLayout);
                }
            }
            return dsAutoMapInput;
        }

        /// <summary>
        /// Writes the auto mapped labels, values and note numbers into the matching layouts of the worksheet
        /// </summary>
        /// <param name="targetCell"></param>
        internal void SetAutoMapSheetLayoutDetails(Microsoft.Office.Interop.Excel.Range targetCell, SheetEditorBL sheetBL, SheetDetails sheetDt, Microsoft.Office.Interop.Excel.Worksheet ws, DataTable dtResult,bool isNoteColumn)
        {
            // Writes dtResult into the worksheet layout by layout. For each row or column of the
            // "#PRIM#" placeholder it derives a tag from the label cell. When that tag appears in
            // dtResult, it fills the table placeholder's value cells and the "#PRMUSRLBL#" label
            // cell, plus the "#SERIAL#" note cell when isNoteColumn is set. The first time
            // existing content is about to be overwritten the user is asked once, and that answer
            // applies to every later cell in the call.
            Placeholder primary = null;
            Placeholder noteNumber = null;
            Placeholder serialNumber = null;
            Placeholder tablePlaceholder = null;
            try
            {
            {
                string primaryTagCellVal = string.Empty;
                string startValueTableCellVal = string.Empty;
                // overWrite is null until the user has been asked, true after Yes and false after
                // No. With false, only cells that are still empty get written.
                bool? overWrite = null;
                string labelCellVal = string.Empty;
                foreach (LayoutDetails layoutDt in sheetDt.Layouts)
                {
                    primary = null;
                    noteNumber = null;
                    serialNumber = null;
                    tablePlaceholder = layoutDt.TablePlaceholder;

                    // A null targetCell selects every layout; otherwise only a layout whose column
                    // letters and rows enclose the cell is processed.
                    if (targetCell == null || ((targetCell.Column >= (int)layoutDt.StartCol.ToCharArray()[0]) && targetCell.Column <= (int)layoutDt.EndCol.ToCharArray()[0])
                        && ((targetCell.Row >= layoutDt.StartRow) && (targetCell.Row <= layoutDt.EndRow)))
                    {
                        foreach (Placeholder ph in layoutDt.Placeholders)
                        {
                            // As used below, "#SERIAL#" feeds note numbers through noteNumber and
                            // "#PRMUSRLBL#" feeds the company label through serialNumber.
                            if (ph.PlaceholderId == "#PRIM#") primary = ph;
                            if (ph.PlaceholderId == "#SERIAL#") noteNumber = ph; // for adding NOTE number in excel
                            if (ph.PlaceholderId == "#PRMUSRLBL#") serialNumber = ph; // for inserting label row in excel from Notes
                            if (primary != null && serialNumber != null && noteNumber != null)
                            {
                                break;
                            }
                        }
                        // Vertical layout: one label per worksheet row, with k counting those rows
                        // from 0.
                        if (primary != null && primary.StartCol == primary.EndCol)
                        {
                            try
                            {
                                for (int i = primary.StartRow, k = 0; i <= primary.EndRow; i++, k++)
                                {
                                    // The column-A text, after SplitHashAndRemoveAtTheRate, is the
                                    // tag looked up in dtResult. The raw text stays in
                                    // labelCellVal for the lock checks.
                                    labelCellVal = Convert.ToString(ws.get_Range("A" + i, Type.Missing).Value2);
                                    primaryTagCellVal = labelCellVal;
                                    if (!string.IsNullOrEmpty(primaryTagCellVal))
                                    {
                                        SplitHashAndRemoveAtTheRate(ref primaryTagCellVal);
                                    }
                                    if (primaryTagCellVal.Equals("sg-as_BasicAndDilutedEarningsLossPerShare")) MessageBox.Show("234");
                                    if (CheckIfPrimaryExist(primaryTagCellVal, dtResult))
                                    {
                                        // j steps across the table placeholder's columns, and
                                        // SetTagFigureValue with index j picks the j-th value
                                        // column of the result row. For example, table columns D
                                        // to F give j = 0, 1, 2 and cells D, E and F on row i.
                                        for (int j = 0; j <= (Convert.ToByte(tablePlaceholder.EndCol.ToCharArray()[0]) - Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])); j++)
                                        {
                                            if (IsFigureValueCellForEdit(ws, ((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + j)) + "" + i, labelCellVal))
                                            {
                                                // The prompt condition holds when the value cell,
                                                // the note cell or the label cell already holds
                                                // something. It also holds whenever either the note
                                                // placeholder or the label placeholder is absent
                                                // from the layout.
                                                if (ws.get_Range(((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + j)) + "" + i, Type.Missing).Value2 != null || noteNumber == null || ws.get_Range(noteNumber.StartCol + "" + i, Type.Missing).Value2 != null || serialNumber == null || ws.get_Range(serialNumber.StartCol + "" + i, Type.Missing).Value2 != null || ws.get_Range(noteNumber.StartCol + "" + i, Type.Missing).Value2 != null)
                                                {
                                                    if (!overWrite.HasValue)
                                                        if (MessageBox.Show("Auto tag will overwrite the label and reported values for the active sheet in excel template. Do you want to continue?", "Overwrite data", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                                        {
                                                            overWrite = true;
                                                        }
                                                        else
                                                            if (!overWrite.HasValue || overWrite.Value)
                                                                overWrite = false;
                                                }
                                            }
                                            // The block above only asks the question; this block
                                            // decides whether to write.
                                            if (IsFigureValueCellForEdit(ws, ((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + j)) + "" + i, labelCellVal))
                                            {
                                                // Writes when no prompt has been shown, when the
                                                // user answered Yes, or when the target cell is
                                                // empty.
                                                if (!overWrite.HasValue || overWrite.Value || ws.get_Range(((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + j)) + "" + i, Type.Missing).Value2 == null)
                                                {
                                                    startValueTableCellVal = Convert.ToString(SetTagFigureValue(primaryTagCellVal, dtResult, isNoteColumn, j));

                                                    // Locked cells are written by unprotecting the sheet
                                                    // just around the assignment and protecting it again
                                                    // with the same password.
                                                    if (Convert.ToBoolean(ws.get_Range(((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + j)) + "" + i, Type.Missing).Locked))
                                                    {
                                                        ws.Unprotect("123");
                                                        ws.get_Range(((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + j)) + "" + i, Type.Missing).Value2 = startValueTableCellVal;
                                                        ws.Protect("123");
                                                    }
                                                    else
                                                        ws.get_Range(((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + j)) + "" + i, Type.Missing).Value2 = startValueTableCellVal;
                                                }
                                            }
                                        }
                                        // The label cell's write is gated on the lock state of the
                                        // first table column on this row, not on the label cell
                                        // itself. It receives the LineItems text of the matching
                                        // result row.
                                        if (serialNumber != null && IsFigureValueCellForEdit(ws, tablePlaceholder.StartCol + "" + i, labelCellVal))
                                        {
                                            if (!overWrite.HasValue || overWrite.Value || ws.get_Range(serialNumber.StartCol + "" + i, Type.Missing).Value2 == null)
                                            {
                                                ws.Unprotect("123");
                                                ws.get_Range(serialNumber.StartCol + "" + i, Type.Missing).Value2 = SetCompanyLabels(primaryTagCellVal, dtResult, isNoteColumn);
                                                ws.Protect("123");
                                            }

                                        }
                                        // Note numbers are written only when the result carries a
                                        // notes column, since SetSerialNotes reads NotesNumber.
                                        if (noteNumber != null && isNoteColumn != false && IsFigureValueCellForEdit(ws, tablePlaceholder.StartCol + "" + i, labelCellVal))
                                        {
                                            if (!overWrite.HasValue || overWrite.Value || ws.get_Range(noteNumber.StartCol + "" + i, Type.Missing).Value2 == null)
                                            {
                                                ws.Unprotect("123");
                                                ws.get_Range(noteNumber.StartCol + "" + i, Type.Missing).Value2 = SetSerialNotes(primaryTagCellVal, dtResult, isNoteColumn, k);
                                                ws.Protect("123");
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception exp)
                            {
                                // The exception text is captured but not reported. A failure ends
                                // the remaining rows of this layout, and the outer loop still
                                // moves on to the next layout.
                                string strExp = exp.ToString();
                            }
                        }
                        else
                        {
                            try
                            {
                                // Horizontal layout: k counts the primary placeholder's columns
                                // from 0 and selects the matching column of the table placeholder,
                                // and j then walks that column's rows. For example, primary
                                // columns C to E with a table starting at D write into D, E and F
                                // for k = 0, 1 and 2.
                                for (int i = Convert.ToInt32(primary.StartCol.ToCharArray()[0]), k = 0; i <= Convert.ToInt32(primary.EndCol.ToCharArray()[0]); i++, k++)
                                {
                                    // The label comes from three rows above the layout's start
                                    // row, the same position CreateSheetLayoutDataset reads.
                                    labelCellVal = Convert.ToString(ws.get_Range(((char)i) + "" + (layoutDt.StartRow - 3), Type.Missing).Value2);
                                    primaryTagCellVal = labelCellVal;
                                    if (!string.IsNullOrEmpty(primaryTagCellVal))
                                    {
                                        SplitHashAndRemoveAtTheRate(ref primaryTagCellVal);
                                    }
                                    if (CheckIfPrimaryExist(primaryTagCellVal, dtResult))
                                    {
                                        for (int j = 0; j <= (tablePlaceholder.EndRow - tablePlaceholder.StartRow); j++)
                                        {
                                            if (IsFigureValueCellForEdit(ws, ((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + k)) + "" + (tablePlaceholder.StartRow + j), labelCellVal))
                                            {
                                                // Here the prompt condition checks the value cell,
                                                // the primary placeholder's own start cell and, when
                                                // present, the note placeholder's start cell.
                                                if (ws.get_Range(((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + k)) + "" + (tablePlaceholder.StartRow + j), Type.Missing).Value2 != null || ws.get_Range(primary.StartCol + "" + primary.StartRow, Type.Missing).Value2 != null || (noteNumber != null && ws.get_Range(noteNumber.StartCol + "" + noteNumber.StartRow, Type.Missing).Value2 != null))
                                                {
                                                    if (!overWrite.HasValue)
                                                        if (MessageBox.Show("Auto tag will overwrite the label and reported values for the active sheet in excel template. Do you want to continue?", "Overwrite data", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                                        {
                                                            overWrite = true;
                                                        }
                                                        else
                                                            if (!overWrite.HasValue || overWrite.Value)
                                                                overWrite = false;
                                                }
                                            }
                                            if (IsFigureValueCellForEdit(ws, ((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + k)) + "" + (tablePlaceholder.StartRow + j), labelCellVal))
                                            {
                                                if (!overWrite.HasValue || overWrite.Value || ws.get_Range(((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + k)) + "" + (tablePlaceholder.StartRow + j), Type.Missing).Value2 == null)
                                                {
                                                    if (Convert.ToBoolean(ws.get_Range(((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + k)) + "" + (tablePlaceholder.StartRow + j), Type.Missing).Locked))
                                                    {

                                                        string strr = Convert.ToString(SetTagFigureValue(primaryTagCellVal, dtResult, isNoteColumn, j));
                                                        ws.Unprotect("123");
                                                        ws.get_Range(((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + k)) + "" + (tablePlaceholder.StartRow + j), Type.Missing).Value2 = SetTagFigureValue(primaryTagCellVal, dtResult, isNoteColumn, j);
                                                        ws.Protect("123");
                                                    }
                                                    else
                                                        ws.get_Range(((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + k)) + "" + (tablePlaceholder.StartRow + j), Type.Missing).Value2 = SetTagFigureValue(primaryTagCellVal, dtResult, isNoteColumn, j);
                                                }
                                            }
                                        }
                                        // Label and note cells are offset by k from their
                                        // placeholders' start columns on each placeholder's start
                                        // row, so each primary column writes its own label and
                                        // note.
                                        if (serialNumber != null && IsFigureValueCellForEdit(ws, ((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + k)) + "" + tablePlaceholder.StartRow, labelCellVal))
                                            if (!overWrite.HasValue || overWrite.Value || ws.get_Range(((char)((Convert.ToByte(serialNumber.StartCol.ToCharArray()[0])) + k)) + "" + serialNumber.StartRow, Type.Missing).Value2 == null)
                                            {
                                                ws.Unprotect("123");
                                                ws.get_Range(((char)((Convert.ToByte(serialNumber.StartCol.ToCharArray()[0])) + k)) + "" + serialNumber.StartRow, Type.Missing).Value2 = SetCompanyLabels(primaryTagCellVal, dtResult, isNoteColumn);
                                                ws.Protect("123");
                                            }
                                        if (noteNumber != null && isNoteColumn && IsFigureValueCellForEdit(ws, ((char)((Convert.ToByte(tablePlaceholder.StartCol.ToCharArray()[0])) + k)) + "" + tablePlaceholder.StartRow, labelCellVal))
                                            if (!overWrite.HasValue || overWrite.Value || ws.get_Range(((char)((Convert.ToByte(noteNumber.StartCol.ToCharArray()[0])) + k)) + "" + noteNumber.StartRow, Type.Missing).Value2 == null)
                                            {
                                                ws.Unprotect("123");
                                                ws.get_Range(((char)((Convert.ToByte(noteNumber.StartCol.ToCharArray()[0])) + k)) + "" + noteNumber.StartRow, Type.Missing).Value2 = SetSerialNotes(primaryTagCellVal, dtResult, isNoteColumn, k);
                                                ws.Protect("123");
                                            }
                                    }
                                }
                            }
                            catch (Exception exp)
                            {
                                string strExp = exp.ToString();
                            }
                        }
                    }
                }
            }
            }
            catch(Exception ex)
            {

            }
            finally
            {
                primary = null;
                noteNumber = null;
                serialNumber = null;
                tablePlaceholder = null;
            }
        }

        /// <summary>
        /// checks whether the cell is updatable according to its locked state
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="startCellRange"></param>
        /// <param name="primaryTagWithHref"></param>
        /// <returns></returns>
        private bool IsFigureValueCellForEdit(Microsoft.Office.Interop.Excel.Worksheet ws, object startCellRange, string primaryTagWithHref)
        {
                // Returns false only when the worksheet, the cell address and the label are all
                // present and the cell at that address is locked. In every other case, including
                // an empty label, the cell counts as editable.
                if (ws != null && (startCellRange != null) && (!string.IsNullOrEmpty(primaryTagWithHref)) && Convert.ToBoolean(ws.get_Range(startCellRange, Type.Missing).Locked))
                {
                    return false;
                }
                else
                {
                    return true;
                }
        }


       
        /// <summary>
        /// This method will get the Serial Number(Notes) in case of Note element is found in mapped items
        /// </summary>
        /// <param name="primaryTagCellVal">Primary tag of the Item</param>
        /// <param name="dtResult">Final DataTable after Exection</param>
        /// <param name="isNoteColumn">Whether the notes column exists</param>
        /// <param name="tableIndex">Items Count starting from Zero</param>
        private object SetSerialNotes(string primaryTagCellVal, DataTable dtResult, bool isNoteColumn, int tableIndex)
        {
            // Returns NotesNumber of the first row whose Tags equals the tag case-sensitively, or
            // an empty string. dtResult must have a NotesNumber column, or the DataRow indexer
            // throws once a row matches.
            string figureValCell;
            foreach (DataRow dr in dtResult.Rows)
            {
                if (!string.IsNullOrEmpty(Convert.ToString(dr["Tags"])) && Convert.ToString(dr["Tags"]).Equals(primaryTagCellVal))
                {
                    figureValCell = Convert.ToString(dr["NotesNumber"]);
                    return figureValCell;

                }
            }
            return string.Empty;
        }

        private bool CheckIfPrimaryExist(string primaryTagCellVal, DataTable dtResult)
        {
            if (!string.IsNullOrEmpty(primaryTagCellVal))
            {
                // Compares ignoring case and returns false for an empty tag. DBNull Tags values
                // convert to empty strings and so never match a non-empty tag.
                var query =  dtResult.AsEnumerable().Where(x => x["Tags"].ToString().ToLower().Equals(primaryTagCellVal.ToLower()));

                if (query!=null && query.Count()>0)
                    return true;                
            }
            return false;
        }

        /// <summary>
        /// This method will get the Value of the item to be placed on the active sheet
        /// </summary>
        /// <param name="primaryTagCellVal">Primary tag of the Item</param>
        /// <param name="dtResult">Final DataTable after Exection</param>
        /// <param name="isNoteColumn">Whether the notes column exists</param>
        /// <param name="tableIndex">Items Count starting from Zero</param>
        private object SetTagFigureValue(string primaryTagCellVal, DataTable dtResult, bool isNoteColumn, int tableIndex)
        {
            // The inner loop acts only at j = tableIndex + 1, so the value is read from column
            // tableIndex + 1 + colStartCount, where colStartCount is 1, or 2 with a notes column.
            // Example: tableIndex 0 reads column 2 (FigureValue1) without notes and column 3
            // (FigureValue2) with notes, matching CreateResultantTable. The first row whose Tags
            // equals the tag case-sensitively and has a non-empty value there wins. Otherwise the
            // result is an empty string, including when the index runs past the last column.
            int colStartCount = 1;
            if (isNoteColumn)
                colStartCount++;
            string startValueTableCellVal;
            foreach (System.Data.DataRow dr in dtResult.Rows)
            {
                for (int j = 1; j < dtResult.Columns.Count; j++)
                {
                    if (j - 1 == tableIndex && ((j + colStartCount) < dtResult.Columns.Count) && !string.IsNullOrEmpty(Convert.ToString(dr[j + colStartCount])) && (Convert.ToString(dr["Tags"]).Equals(primaryTagCellVal)))
                    {
                        startValueTableCellVal = Convert.ToString(dr[j + colStartCount]);
                        return startValueTableCellVal;
                    }

                }
            }
            return string.Empty;
        }
        private string SetCompanyLabels(string primaryTagCellVal, DataTable dtResult, bool isNoteColumn)
        {
            // Returns LineItems of the first row whose non-empty Tags equals the tag
            // case-sensitively, or an empty string when no row matches.
            string labelCompany;
            foreach (DataRow dr in dtResult.Rows)
            {
                if (!string.IsNullOrEmpty(Convert.ToString(dr["Tags"])))
                {
                    if (Convert.ToString(dr["Tags"]).Equals(primaryTagCellVal))
                    {
                        labelCompany = Convert.ToString(dr["LineItems"]);
                        return labelCompany;
                    }
                }

            }
            return string.Empty;
        }
        private void SetDatatableRow(DataTable dtLayout, string primaryTagCellVal, string labelCellVal)
        {
            // The second parameter is stored under Tags and the third under LineItems, whatever
            // the parameter names suggest.
            DataRow dr = dtLayout.NewRow();
            dr["Tags"] = primaryTagCellVal;
            dr["LineItems"] = labelCellVal;
            dtLayout.Rows.Add(dr);
        }


        private void RemoveOpeningSquareBracketSubstring(ref string labelCellVal)
        {
            // Keeps the text before the first "[" and also drops the single character just before
            // it, so "Revenue [1]" becomes "Revenue". A bracket at position 0 leaves the text
            // unchanged, and one at position 1 yields an empty string.
            if (labelCellVal.IndexOf("[") > 0)
                labelCellVal = labelCellVal.Substring(0, labelCellVal.IndexOf("[") - 1);
        }

        internal void SplitHashAndRemoveAtTheRate(ref string primaryTagCellVal)
        {
            // When '#' appears after the first character, only the text between the first and
            // second '#' is kept, or everything after it when there is just one. Then, when '@'
            // appears after the first character, it and everything after it are dropped. Example:
            // "x#Revenue@2#y" becomes "Revenue@2" and then "Revenue". A leading '#' or '@' is not
            // treated as a separator.
            if (primaryTagCellVal.IndexOf('#') > 0)
                primaryTagCellVal = Convert.ToString(primaryTagCellVal.Split('#').GetValue(1));

            if (primaryTagCellVal.IndexOf("@") > 0)
                primaryTagCellVal = primaryTagCellVal.Substring(0, primaryTagCellVal.IndexOf("@"));

        }

        /// <summary>
        /// Splits the text dragged over a grid into rows and returns true
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="colCount"></param>
        /// <returns></returns>
        internal bool OnDragDropEditorText(string txt, int colCount)
        {
            // Returns true for any input; splitting on CRLF here changes no state.
            string[] rows = txt.Split(new[] { "\r\n" }, StringSplitOptions.None);
            foreach (string row in rows)
            {
            }
            return true;
        }


        #endregion
    }
     
}
