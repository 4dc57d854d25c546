/*
 * Builds the rows of a sub-question grid from XBRL taxonomy elements, and works out the taxonomy
 * version shown in the main question grid. SetElementLabelAndValueOfSubQuestDataGrid looks up one
 * element, skips those that are missing, abstract, text blocks or already in the main grid, and
 * adds one row. The row's value cell becomes an enumeration combo, a true/false combo, a currency
 * combo or a plain cell, filled from the value already in the main grid or from configuration.
 * CheckIfBooleanType, GetElementValueFromTaxonomy and the GetComboDatasource overloads supply the
 * element type, its enumeration values and the combo cells. ComputeAndSetSelectedTaxonomy reads
 * the accounting standard and the current period start date from the main grid, then picks a
 * taxonomy name from the configured mapping.
 */
using braroMex.IXVIVEL.Classes;
using braroMex.braroMexCore.Classes;
using braroMex.IXVIVEL.UI;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using TaxonomyLoader;

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionScopingQuestion
    {
        /// <summary>
        /// Set label and Value to the Sub Question datagrid
        /// </summary>
        private void SetElementLabelAndValueOfSubQuestDataGrid(string elementHref
                                                            , DataGridView dgSubQuest
                                                            , DataGridView dgMainQuest
                                                            ,string label)
        {
            // FileName becomes the bare element id, changed in place by the by-ref call.
            // elementHref is still used as it came for the taxonomy lookups
            // (GetElementValueFromTaxonomy, CheckIfBooleanType), while FileName is used for grid
            // tags and for every name comparison below.
            string FileName = elementHref;
            CommonUtil.SplitHashAndRemoveAtTheRate(ref FileName);

            Question quest = null;

            DataGridViewComboBoxCell dgcb = null;

            //GET FROM TAXONOMY ELEMENT
            //GET SIMPLE RESTRICTION FROM XSD
            XsdElement ele = CommonUtil.GetElementDetails(FileName);
            // The main grid's value is read before the filter below. A non-empty elementValue
            // later makes the new row read-only and grey, and finally hidden.
            string elementValue = GetDatagridRowCellValue(FileName
                                                        , dgMainQuest);
            
            //FIND IF TAG NAME EXISTS IN THE GRID THEN DONT PUT
            if (ele != null && !ele.IsAbstract
                && !ele.Type.ToLower().Equals("http://www.xbrl.org/dtr/type/non-numeric:textBlockItemType".ToLower())
                && !IsTagExistInDatagrid(FileName
                                    , dgMainQuest))
            {
                // The enumeration lookup takes the full href, not the trimmed id. It returns null
                // for known XBRL types, and then the enumeration branch below is skipped.
                TaxonomyLoader.SimpleRestriction enumResult = GetElementValueFromTaxonomy(elementHref);

                quest = new Question();

                quest.ElementID = FileName;
                // Every question starts as mandatory. Only the two ids checked next are made
                // optional.
                quest.IsMandatory = true;

                if ("sg-dei_HowWasXBRLInstanceDocumentPrepared".ToLower().Equals(FileName.ToLower())
                    || "sg-dei_DesignationOfPreparer".ToLower().Equals(FileName.ToLower()))
                {
                    quest.IsMandatory = false;
                }

                // For the current period start and end dates the branch is empty, so no row is
                // created for them. The prior-period code further down reads these dates from the
                // main grid instead.
                if (quest.ElementID.ToLower().Equals("sg-dei_CurrentPeriodStartDate".ToLower()) ||
                    quest.ElementID.ToLower().Equals("sg-dei_CurrentPeriodEndDate".ToLower()))
                {
                    
                }
                else
                {
                    //GET LABEL FROM TAXONOMY
                    if (string.IsNullOrEmpty(label))
                    {
                        label = CommonUtil.GetLabel(FileName, "http://www.xbrl.org/2003/role/label");
                    }
                    else
                    {
                        label = CommonUtil.GetLabel(FileName,label);
                    }

                    //CONTINUE IF NOT EMPTY
                    if (!string.IsNullOrEmpty(label))
                    {
                        // The new row is appended, and every later step addresses it as
                        // dgSubQuest.Rows.Count - 1. That holds only while nothing in between adds
                        // or removes rows in dgSubQuest.
                        dgSubQuest.Rows.Add();
                        dgSubQuest.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                        dgSubQuest.Rows[dgSubQuest.Rows.Count-1].DefaultCellStyle.WrapMode = DataGridViewTriState.True;

                        // This is the only element that gets a fixed taller row. The name
                        // comparison here is case-sensitive, unlike the others.
                        if ("sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses".Equals(FileName))
                        {
                            dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Height = 46;
                        }

                        // The row's Tag holds the Question object, while the Values cell's Tag
                        // holds only the element id string.
                        dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Tag = quest;

                        //SET TAG 
                        dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["Values"].Tag = quest.ElementID;

                        //SET LABEL 
                        dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["FilingInformation"].Value = label;
                        // The label column is locked, so only the Values column can be edited.
                        dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["FilingInformation"].ReadOnly = true;

                        //SET CALCULATED VALUES
                        if (enumResult != null && enumResult.Enumerations != null && enumResult.Enumerations.Count > 0)
                        {
                            // The as-cast always succeeds, because this overload always returns a
                            // new DataGridViewComboBoxCell.
                            dgcb = GetComboDatasource(enumResult,FileName) as DataGridViewComboBoxCell;
                            dgcb.FlatStyle = FlatStyle.Flat;

                            // Replacing the cell object throws away the Tag set a few lines up, so
                            // the element id is set again on the new cell.
                            dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Cells["Values"] = dgcb;
                            dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Cells["Values"].Tag = FileName;


                            //DEFAULT VALUES: GET FROM PRELOADED VALUES
                            if (!string.IsNullOrEmpty(elementValue))
                            {
                                // For the company-type element, any preloaded value other than "4"
                                // is replaced by "2". For example, a main-grid value of "3" is
                                // stored as "2", while "4" passes through unchanged.
                                if ("sg-dei_TypeOfCompanyDuringCurrentPeriod".ToLower().Equals(FileName.ToLower()) 
                                    && !elementValue.Equals("4"))
                                {
                                    quest.DefaultValue = "2";
                                    dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["Values"].Value = "2";
                                }
                                else
                                {
                                    quest.DefaultValue = elementValue;
                                    dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["Values"].Value = elementValue;
                                }

                                dgSubQuest.Rows[dgSubQuest.Rows.Count-1].ReadOnly = true;
                                dgSubQuest.Rows[dgSubQuest.Rows.Count-1].DefaultCellStyle.BackColor = Color.DarkGray;

                                // When the accounting standard row itself is being added, the
                                // matching sub-grid row is found again and its value is derived
                                // from the main grid's displayed text.
                                if (FileName.ToLower().Equals("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements".ToLower()))
                                {
                                    string TaxonomyOfAccounting = GetDatagridRowCellText("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMainQuest);
                                    DataGridViewRow dgRowTaxonomyVersion = GetDatagridRow("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgSubQuest,true);

                                    // These comparisons are exact and case-sensitive. "IFRS only"
                                    // and "SFRS" both give "1", "SFRS for Small entities" gives
                                    // "2", and any other text leaves the row as set above. In the
                                    // combo built by GetComboDatasource, "1" and "2" are the first
                                    // and second enumeration entries, because "0" is the
                                    // placeholder.
                                    if (TaxonomyOfAccounting.Equals("IFRS only")
                                        && dgRowTaxonomyVersion != null
                                        && dgRowTaxonomyVersion.Cells.Count>1)
                                    {
                                        quest.DefaultValue = "1";
                                        dgRowTaxonomyVersion.Cells["Values"].Value = "1";
                                        dgRowTaxonomyVersion.Cells["Values"].ReadOnly = true;
                                        dgRowTaxonomyVersion.DefaultCellStyle.BackColor = Color.DarkGray;
                                    }
                                    else if (TaxonomyOfAccounting.Equals("SFRS") && dgRowTaxonomyVersion != null &&
                                        dgRowTaxonomyVersion.Cells.Count > 1)
                                    {
                                        quest.DefaultValue = "1";
                                        dgRowTaxonomyVersion.Cells["Values"].Value = "1";
                                        dgRowTaxonomyVersion.Cells["Values"].ReadOnly = true;
                                        dgRowTaxonomyVersion.DefaultCellStyle.BackColor = Color.DarkGray;
                                    }
                                    else if (TaxonomyOfAccounting.Equals("SFRS for Small entities") && dgRowTaxonomyVersion != null &&
                                        dgRowTaxonomyVersion.Cells.Count > 1)
                                    {
                                        quest.DefaultValue = "2";
                                        dgRowTaxonomyVersion.Cells["Values"].Value = "2";
                                        dgRowTaxonomyVersion.Cells["Values"].ReadOnly = true;
                                        dgRowTaxonomyVersion.DefaultCellStyle.BackColor = Color.DarkGray;
                                    }
                                }
                            }
                            // This runs for every enumeration row, whether or not a preloaded
                            // value was applied.
                            PreTagValues(FileName,dgSubQuest);
                        }
                        //CHECK IF BOOLEAN ITEMTYPE VALUES TO BE ADDED
                        else if (CheckIfBooleanType(elementHref))
                        {
                            // AddBooleanItemtypeCellValue replaces the last row's value cell with
                            // a true/false combo and clears its value.
                            AddBooleanItemtypeCellValue(dgSubQuest
                                , FileName);
                            // A preloaded value is written straight into the combo. Only when
                            // there is none does PreTagValues get a chance to fill the row.
                            if (!string.IsNullOrEmpty(elementValue))
                            {
                                quest.DefaultValue = elementValue;
                                dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Cells["Values"].Value = elementValue;
                            }
                            else
                            {
                                PreTagValues(FileName,dgSubQuest);
                            }

                        }
                        else
                        {
                            // Plain rows start with empty default and text values, so a Question
                            // never carries values from elsewhere.
                            quest.DefaultValue = string.Empty;
                            quest.TextValue = string.Empty;
                            //PRELOADED VALUES
                            if (!string.IsNullOrEmpty(elementValue))
                            {
                                quest.DefaultValue = elementValue;
                                dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["Values"].Value = elementValue;
                                if (FileName.ToLower().Equals("sg-dei_CurrentPeriodStartDate".ToLower()) ||
                                    FileName.ToLower().Equals("sg-dei_CurrentPeriodEndDate".ToLower()))
                                {
                                    dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Cells["Values"].Value =
                                        DateTime.Parse(elementValue).ToString(System.Configuration.ConfigurationSettings.AppSettings["dateFormat"]);
                                    quest.DefaultValue =
                                        DateTime.Parse(elementValue).ToString(System.Configuration.ConfigurationSettings.AppSettings["dateFormat"]);
                                }

                                dgSubQuest.Rows[dgSubQuest.Rows.Count-1].ReadOnly = true;
                                dgSubQuest.Rows[dgSubQuest.Rows.Count-1].DefaultCellStyle.BackColor = Color.DarkGray;
                            }

                            // For the two prior-period dates, the matching current-period date
                            // text is read from the main grid. When it parses, the value cell is
                            // emptied, made read-only and tagged. When it does not parse, the cell
                            // is left as set above.
                            if (FileName.ToLower().Equals("sg-dei_PriorPeriodStartDate".ToLower()) ||
                                FileName.ToLower().Equals("sg-dei_PriorPeriodEndDate".ToLower()))
                            {
                                if (FileName.ToLower().Equals("sg-dei_PriorPeriodStartDate".ToLower()))
                                {
                                    string sCurrentPeriodStartDate = GetDatagridRowCellText("sg-dei_CurrentPeriodStartDate"
                                                                                            , dgMainQuest);
                                    DateTime currentPeriodStartDate;
                                    // TryParse is used here, so text that is not a date just skips
                                    // the block instead of throwing.
                                    if (DateTime.TryParse(sCurrentPeriodStartDate, out currentPeriodStartDate))
                                    {
                                        currentPeriodStartDate = currentPeriodStartDate.AddYears(-1);
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["Values"].Value = string.Empty;
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["Values"].ReadOnly = true;
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["Values"].Tag = FileName;
                                    }
                                }

                                if (FileName.ToLower().Equals("sg-dei_PriorPeriodEndDate".ToLower()))
                                {
                                    string sCurrentPeriodStartDate = GetDatagridRowCellText("sg-dei_CurrentPeriodEndDate"
                                                                                            , dgMainQuest);
                                    DateTime currentPeriodStartDate;
                                    if (DateTime.TryParse(sCurrentPeriodStartDate, out currentPeriodStartDate))
                                    {
                                        currentPeriodStartDate = currentPeriodStartDate.AddYears(-1);
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["Values"].Value = string.Empty;
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["Values"].ReadOnly = true;
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["Values"].Tag = FileName;
                                    }
                                }
                            }
                            else
                            {
                                //SET ITEM TYPE STRING VALUES
                                if (DataStructure.CustomConfigureAppObject != null
                                    && DataStructure.CustomConfigureAppObject.Software != null && !string.IsNullOrEmpty(DataStructure.CustomConfigureAppObject.Software.Name)
                                    && !string.IsNullOrEmpty(DataStructure.CustomConfigureAppObject.Software.Version)
                                    && (("sg-dei_VersionOfSoftwareUsedToGenerateInstanceDocument".ToLower()).Equals(FileName.ToLower())
                                    || ("sg-dei_NameOfSoftwareUsedToGenerateInstanceDocument".ToLower()).Equals(FileName.ToLower())))
                                {
                                    // The configured NameTag or VersionTag decides which row gets
                                    // which setting. The row is locked, grey and hidden, and its
                                    // value comes from the AppName or AppVersion app setting. If
                                    // neither tag matches FileName, the row keeps an empty value
                                    // and stays visible.
                                    if (DataStructure.CustomConfigureAppObject.Software != null && !string.IsNullOrEmpty(DataStructure.CustomConfigureAppObject.Software.Name)
                                        && (DataStructure.CustomConfigureAppObject.Software.NameTag.ToLower()).Equals(FileName.ToLower()))
                                    {
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].ReadOnly = true;

                                        dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Cells["Values"].Value = ConfigurationManager.AppSettings["AppName"];
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].DefaultCellStyle.BackColor = Color.DarkGray;

                                        quest.DefaultValue = ConfigurationManager.AppSettings["AppName"];
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Visible = false;
                                        // Assigning elementValue makes the visibility step at the
                                        // end also hide this row.
                                        elementValue = ConfigurationManager.AppSettings["AppName"];
                                    }
                                    else if (DataStructure.CustomConfigureAppObject.Software != null && !string.IsNullOrEmpty(DataStructure.CustomConfigureAppObject.Software.VersionTag)
                                        && (DataStructure.CustomConfigureAppObject.Software.VersionTag.ToLower()).Equals(FileName.ToLower()))
                                    {
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].ReadOnly = true;

                                        dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Cells["Values"].Value = ConfigurationManager.AppSettings["AppVersion"];
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].DefaultCellStyle.BackColor = Color.DarkGray;

                                        quest.DefaultValue = ConfigurationManager.AppSettings["AppVersion"];
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Visible = false;
                                        elementValue = ConfigurationManager.AppSettings["AppVersion"];
                                    }
                                }
                                else
                                {
                                    //    ELSE-IF ('sg-dei_DescriptionOfPresentationCurrency')
                                    //   INSERT CURRENCIES ON TO Dropdown
                                    if ("sg-dei_DescriptionOfPresentationCurrency".ToLower().Equals(FileName.ToLower()))
                                    {
                                        // The currency row gets a bare combo bound to the unit
                                        // list, showing UnitLabel and storing UnitID. No preloaded
                                        // value is applied to it here.
                                        dgcb = GetComboDatasource();
                                        dgcb.FlatStyle = FlatStyle.Flat;
                                        dgcb.DisplayMember = "UnitLabel";
                                        dgcb.ValueMember = "UnitID";
                                        dgcb.DataSource = Unit.GetUnits(false, true, false, false);
                                        dgcb.Tag = quest.ElementID;
                                        dgcb.MaxDropDownItems = 8;
                                        dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Cells["Values"] = dgcb;
                                    }
                                    else
                                    {
                                        // For every other plain element, a preloaded value is
                                        // shown as the default. Only when there is none does
                                        // PreTagValues get a chance to fill the row.
                                        if (!string.IsNullOrEmpty(elementValue))
                                        {
                                            quest.DefaultValue = elementValue;
                                            dgSubQuest.Rows[dgSubQuest.Rows.Count-1].Cells["Values"].Value = elementValue;
                                        }
                                        else
                                        {
                                            PreTagValues(FileName,dgSubQuest);
                                        }
                                    }
                                }
                            }
                        }

                        // A row is shown only while its elementValue is still empty. This includes
                        // values assigned above from configuration.
                        if (!string.IsNullOrEmpty(elementValue))
                        {
                            //SET TO HIDE
                            dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Visible = false;
                        }
                        else
                        {
                            //SET TO VISIBLE
                            dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Visible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The last row of dgSubQuest is turned into a true/false combo using the same numbered
        /// layout as enumeration rows.
        /// </summary>
        private void AddBooleanItemtypeCellValue(DataGridView dgSubQuest
                                                , string tag)
        {
            TaxonomyLoader.SimpleRestriction enum3 = new TaxonomyLoader.SimpleRestriction();
            enum3.Enumerations = new List<string>();
            // The enumeration holds "true" then "false" in lowercase. Through GetComboDatasource
            // this gives the items placeholder = "0", true = "1" and false = "2".
            enum3.Enumerations.Add(true.ToString().ToLower());
            enum3.Enumerations.Add(false.ToString().ToLower());

            // Replacing the cell discards any earlier Tag, so the tag is set again on the next
            // line.
            dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Cells["Values"] =
                                GetComboDatasource(enum3,tag);
            dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Cells["Values"].Tag = tag;
            // The value is cleared so no entry is preselected. The caller may then set one.
            dgSubQuest.Rows[dgSubQuest.Rows.Count - 1].Cells["Values"].Value = null;
        }

        /// <summary>
        /// Returns true only when the taxonomy finds the element by href and its type equals the
        /// XBRL instance boolean item type, ignoring case. An unknown element gives false.
        /// </summary>
        private bool CheckIfBooleanType(string elementHref)
        {
            TaxonomyManaging obj = new TaxonomyManaging();
            XsdElement ele = obj.GetElementDetailByHref2(elementHref);

            if (ele != null
                && ele.Type.ToLower().Equals("http://www.xbrl.org/2003/instance:booleanItemType".ToLower()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the element's declared type, first in the loaded taxonomy and otherwise among new
        /// elements by href. For a type that is not a known XBRL type, it asks TaxonomyLoader for
        /// that type's simple restriction, which holds its enumerations.
        /// </summary>
        private TaxonomyLoader.SimpleRestriction GetElementValueFromTaxonomy(string elementHref)
        {
            string Href = elementHref;

            string elementType = string.Empty;
            bool isAbstract = false;

            TaxonomyManaging obj = new TaxonomyManaging();
            XsdElement ele = obj.GetElementDetailByHref2(elementHref);

            // The taxonomy is tried first. NewElementRep is consulted only when the taxonomy has
            // no element for this href.
            if (ele != null)
            {
                elementType = ele.Type;
                isAbstract = ele.IsAbstract;
            }
            else
            {
                NewElementRep newElementObj = new NewElementRep();
                NewElement newElement = newElementObj.GetNewElementDetailsByHref(Href);

                if (newElement != null)
                {
                    elementType = newElement.DataType;
                    // Any new element whose ElType is not "PrimaryElement" counts as abstract.
                    if (newElement.ElType != "PrimaryElement")
                    {
                        isAbstract = true;
                    }
                }
            }

            //SIMPLE TYPE ENUMERATOR
            TaxonomyLoader.SimpleRestriction enumResult = null;
            // When neither lookup finds the element, elementType is still string.Empty, not null,
            // so it reaches the known-type check.
            if (elementType != null)
            {
                if (!TaxonomyLoader.XbrlType.IsKnownXbrlType(elementType))
                {
                    // The text after the last colon is the type name, and everything before it,
                    // rejoined with colons, is the namespace reference. For example,
                    // "ns1:ns2:myType" gives xdsTypeName "myType" and taxRef "ns1:ns2". A type
                    // without a colon gives an empty taxRef.
                    string[] namespaceSplit = elementType.Split(':');
                    string xdsTypeName = namespaceSplit[namespaceSplit.Length - 1];
                    string taxRef = "";
                    for (int i = 0; i < namespaceSplit.Length - 1; i++)
                    {
                        if (i == 0)
                        {
                            taxRef = namespaceSplit[i];
                        }
                        else
                        {
                            taxRef = taxRef + ":" + namespaceSplit[i];
                        }
                    }
                    // elementType is passed by reference, so the lookup may replace it.
                    enumResult =
                        TaxonomyLoader.XbrlType.GetSimpleRestrictionForType2(xdsTypeName, taxRef,
                                                                            ref elementType);
                }
            }
            return enumResult;
        }

        /// <summary>
        /// Builds a combo from a Question's own item list, showing Name and storing value.
        /// </summary>
        private DataGridViewCell GetComboDatasource(braroMex.IXVIVEL.Classes.Question questObj)
        {
            DataGridViewComboBoxCell dgcb = new DataGridViewComboBoxCell();
            dgcb.MaxDropDownItems = 8;
            dgcb.DisplayMember = "Name";
            dgcb.ValueMember = "value";
            // ToList binds the combo to a new list, so later changes to questObj.Item do not show
            // up in the combo. With no items, the combo has no data source.
            if (questObj.Item != null)
            {
                dgcb.DataSource = questObj.Item.ToList();
            }
            dgcb.Tag = questObj.ElementID;
            dgcb.FlatStyle = FlatStyle.Flat;
            // The default is preselected only when there is a default and at least one item.
            if (!string.IsNullOrEmpty(questObj.DefaultValue) && questObj.Item.Count > 0)
            {
                dgcb.Value = questObj.DefaultValue;
            }
            return dgcb;
        }

        /// <summary>
        /// Returns a bare flat combo with no data source, tag or member names. The caller must
        /// configure it, as the currency row does.
        /// </summary>
        private DataGridViewComboBoxCell GetComboDatasource()
        {
            DataGridViewComboBoxCell dgcb = new DataGridViewComboBoxCell();
            dgcb.FlatStyle = FlatStyle.Flat;
            return dgcb;
        }

        /// <summary>
        /// Builds a combo whose stored values are positions, not enumeration text. Item "0" is a
        /// placeholder, and each enumeration gets the next number in order. Enumerations "Yes" and
        /// "No" give ("Yes","1") and ("No","2"). Duplicate texts still get distinct numbers.
        /// </summary>
        private DataGridViewCell GetComboDatasource(TaxonomyLoader.SimpleRestriction sr
                                                    , string elementID)
        {
            DataGridViewComboBoxCell dgcb = new DataGridViewComboBoxCell();
            dgcb.MaxDropDownItems = 8;
            List<Item> items = new List<Item>();
            int iCounter = 0;

            Item itemTemp = new Item();

            // The placeholder text comes from the scoping configuration when it is set, and
            // otherwise "Please Select" is used.
            if (DataStructure.CustomConfigureAppObject != null
                && DataStructure.CustomConfigureAppObject.Scoping != null
                && !string.IsNullOrEmpty(DataStructure.CustomConfigureAppObject.Scoping.EnumItemName))
            {
                itemTemp.Name = DataStructure.CustomConfigureAppObject.Scoping.EnumItemName;
            }
            else
            {
                itemTemp.Name = "Please Select";
            }

            itemTemp.value = iCounter.ToString();
            items.Add(itemTemp);

            // sr.Enumerations is read without a null check. Both callers pass a restriction whose
            // list is set.
            foreach (var item in sr.Enumerations)
            {
                iCounter = iCounter + 1;
                Item itemObj = new Item();
                itemObj.Name = item;
                itemObj.value = iCounter.ToString();
                items.Add(itemObj);
            }

            // The element id in the cell tag ties the combo back to its question.
            dgcb.Tag = elementID;
            dgcb.DataSource = items;
            dgcb.DisplayMember = "Name";
            dgcb.ValueMember = "value";
            dgcb.FlatStyle = FlatStyle.Flat;
            return dgcb;
        }

        /// <summary>
        /// Compute the taxonomy version and set it to the sg-dei_TaxonomyVersion cell
        /// of the main question datagrid
        /// </summary>
        internal void ComputeAndSetSelectedTaxonomy(DataGridView dgMainQuestion, string selectedCellValue, 
            object questScoping,bool isTaxonomyVersionSelectable)
        {
            // Any exception in the body is caught and dropped. The caller gets no signal, and the
            // grid keeps whatever was changed before the failure. A start date that DateTime.Parse
            // cannot read ends the method this way.
            try
            {
                // The method works in two modes. A Question means a scoping answer changed and the
                // version is recomputed. Anything else just refreshes the accounting standard row.
                Question questScopingObj = questScoping as Question;
                if (questScopingObj != null)
                {
                    // By default, the accounting standard is the text currently shown in the main
                    // grid.
                    string taxonomyType = GetDatagridRowCellText("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements"
                                                                            , dgMainQuestion);

                    string elementID = string.Empty;
                    DataGridViewRow dgTaxonomyVersionRow = GetDatagridRow("sg-dei_TaxonomyVersion", dgMainQuestion, true);
                    // The version row's Question supplies the element id, if there is one.
                    if (dgTaxonomyVersionRow != null && dgTaxonomyVersionRow.Tag != null
                        && (dgTaxonomyVersionRow.Tag as Question) != null)
                    {
                        elementID = ((dgTaxonomyVersionRow.Tag as Question)).ElementID;
                    }

                    //if user switch company type,
                    //override typeoforganisation value
                    if (questScoping != null && !string.IsNullOrEmpty(questScopingObj.ElementID)
                        && "sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements".Equals(questScopingObj.ElementID))
                    {
                        // When the changed question is the accounting standard itself, the newly
                        // selected text takes the place of the grid text. That text may not be
                        // committed to the grid yet.
                        if (!string.IsNullOrEmpty(selectedCellValue))
                        {
                            taxonomyType = selectedCellValue;
                        }
                    }

                    string currentStartDate = GetDatagridRowCellText("sg-dei_CurrentPeriodStartDate"
                                                                    , dgMainQuestion);

                    // taxonomyName, not taxonomyType, is what is matched against the configured
                    // TaxonomyType entries. taxonomyType only decides whether any work is done.
                    var taxonomyName = SelectTaxonomy(dgMainQuestion);

                    // Nothing is changed unless both an accounting standard and a current period
                    // start date are available.
                    if (!string.IsNullOrEmpty(taxonomyType)
                        && !string.IsNullOrEmpty(currentStartDate))
                    {
                        Question questTaxonomy = new Question();
                        questTaxonomy.ElementID = elementID;

                        questTaxonomy.Item = new List<Item>();

                        string taxonomyVersion = GetDatagridRowCellText("sg-dei_TaxonomyVersion"
                                                                        , dgMainQuestion);

                        var iCounter = 0;
                        // Only the calendar year of the start date is used, as a string, to match
                        // TaxonomyName.Year.
                        var year = DateTime.Parse(currentStartDate).Year.ToString();

                        // The lookup needs a non-empty configured mapping. Otherwise the version
                        // cell is left untouched.
                        if (DataStructure.CustomConfigureAppObject.MappingTaxonomy != null && DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames != null &&
                            DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.Count > 0)
                        {
                            // First choice is entries matching both the year and the taxonomy
                            // type. The type is compared trimmed and ignoring case.
                            questTaxonomy.Item = DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.FindAll(delegate(TaxonomyName tx)
                            {
                                return tx.Year.Equals(year) && tx.TaxonomyType.ToLower().Trim().Equals(taxonomyName.ToLower().Trim());
                            }).ConvertAll(tx => new Item { Name = tx.TaxonomyNameID, value = tx.TaxonomyNameID });

                            // If that finds nothing, any year of the same type is accepted.
                            if (questTaxonomy.Item.Count <= 0)
                            {
                                questTaxonomy.Item = DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.FindAll(delegate(TaxonomyName tx)
                                {
                                    return tx.TaxonomyType.ToLower().Trim().Equals(taxonomyName.ToLower().Trim());
                                }).ConvertAll(tx => new Item { Name = tx.TaxonomyNameID, value = tx.TaxonomyNameID });
                            }
                            

                            // If it still finds nothing, any type with the same year is accepted.
                            // The three passes run from most specific to least specific.
                            if (questTaxonomy.Item != null && questTaxonomy.Item.Count == 0)
                            {
                                questTaxonomy.Item = DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.FindAll(delegate(TaxonomyName tx)
                                                                   {
                                                                       return tx.Year.Equals(year);
                                                                   }).ConvertAll(tx => new Item { Name = tx.TaxonomyNameID, value = tx.TaxonomyNameID });
                            }

                            // The id is set to the fixed version element whatever the row tag
                            // supplied, because SetDatagridComboCellValue locates the cell by it.
                            questTaxonomy.ElementID = "sg-dei_TaxonomyVersion";
                            if (questTaxonomy != null && questTaxonomy.Item != null && questTaxonomy.Item.Count > 0)
                            {
                                // The first match in configuration order wins. Its name becomes
                                // the default, and the item list is cleared before the grid is
                                // updated.
                                string defaultValue = questTaxonomy.Item[0].Name;
                                questTaxonomy.Item = null;
                                questTaxonomy.DefaultValue = defaultValue;
                                SetDatagridComboCellValue("sg-dei_TaxonomyVersion", dgMainQuestion, questTaxonomy);
                            }
                            else
                            {
                                // With no match, the empty item list is passed on.
                                SetDatagridComboCellValue("sg-dei_TaxonomyVersion", dgMainQuestion, questTaxonomy);
                            }
                        }
                    }
                }
                else
                {
                    // Without a Question, the accounting standard row is found and only redrawn.
                    DataGridViewRow dgRowAccountStd = GetDatagridRow("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMainQuestion, true);

                    if (dgRowAccountStd != null)
                    {
                        // UpdateCellValue repaints column 1 of that row without changing its
                        // value. The read-only flag goes on the Values cell of the grid's last
                        // row, not the accounting standard row.
                        dgMainQuestion.UpdateCellValue(1,dgRowAccountStd.Index);
                        dgMainQuestion["Values", dgMainQuestion.RowCount - 1].ReadOnly = true;
                    }
                }
            }
            catch { };
        }

        /// <summary>
        /// Maps an accounting standard text to a taxonomy name. "IFRS only" and "SFRS" map to
        /// "SFRS", "SFRS for Small entities" maps to itself, and any other text is returned
        /// unchanged.
        /// </summary>
        public string GetTaxonomyName(string accountinStandard,string whetherCompanyListed,DataGridView dgMainQuestion)
        {
            // Comparisons ignore case, and a null accountinStandard throws at ToLower. For
            // example, "ifrs only" returns "SFRS", while "Full set of financial statements" is
            // returned as it is.
            if ("IFRS only".ToLower().Equals(accountinStandard.ToLower())
                || "SFRS".ToLower().Equals(accountinStandard.ToLower())
                && !"Full set of financial statements".ToLower().Equals(accountinStandard.ToLower()))
            {
                return "SFRS";
            }
            else if("SFRS for Small entities".ToLower().Equals(accountinStandard.ToLower())
                && !"Full set of financial statements".ToLower().Equals(accountinStandard.ToLower()))
            {
                return "SFRS for Small entities";
            }
            else
            {
                return accountinStandard;
            }
        }

    }
}
