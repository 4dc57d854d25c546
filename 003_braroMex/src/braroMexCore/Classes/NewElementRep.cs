/*
 * Keeps user-defined elements in a very hidden worksheet named "+Elements" and serves them to
 * layout code alongside elements from the loaded taxonomy. The element list is a static cache
 * shared by every instance, and each public method loads it from the sheet on first use. Queries
 * filter the cache by ElType; Add, Edit and Delete change it and then rebuild the whole sheet
 * through WriteNewElements. The sheet is read from row 1 down to the first empty name cell, one
 * element per row in fixed columns. The four GetAll methods merge taxonomy hrefs with the cached
 * ones and sort the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Excel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Instances can be created freely; all of them share the static element cache, so a change
    /// made through one is seen by the rest.
    /// </summary>
    public class NewElementRep
    {
        // -----------------------------------------------------------
        /// <summary>
        /// Get all primary elements
        /// </summary>
        /// <returns></returns>
        public List<NewElement> GetPrimaryElements()
        {
            // Filters compare ElType against the same texts as the ElementType constants. The
            // returned list is new, but it holds the cached objects, so editing one changes the
            // cache without writing the sheet.
            if (NewElements == null) NewElements = GetNewElements();
            return NewElements.FindAll(p => p.ElType == "PrimaryElement");
        }

        // -----------------------------------------------------------
        /// <summary>
        /// Get all abstract primary elements
        /// </summary>
        /// <returns></returns>
        public List<NewElement> GetAbsPrimaryElements()
        {
            if (NewElements == null) NewElements = GetNewElements();
            return NewElements.FindAll(p => p.ElType == "AbstractPrimaryElement");
        }

        // -----------------------------------------------------------
        /// <summary>
        /// Get all hypercube elements
        /// </summary>
        /// <returns></returns>
        public List<NewElement> GetHypercubeElements()
        {
            if (NewElements == null) NewElements = GetNewElements();
            return NewElements.FindAll(p => p.ElType == "HypercubeElement"); 
        }

        // -----------------------------------------------------------
        /// <summary>
        /// Get all dimession elements
        /// </summary>
        /// <returns></returns>
        public List<NewElement> GetDimensionElements()
        {
            if (NewElements == null) NewElements = GetNewElements();
            return NewElements.FindAll(p => p.ElType == "DimensionElement");
        }

        // -----------------------------------------------------------
        /// <summary>
        /// Get all domain elements
        /// </summary>
        /// <returns></returns>
        public List<NewElement> GetDomainElements()
        {
            if (NewElements == null) NewElements = GetNewElements();
            return NewElements.FindAll(p => p.ElType == "DomainElement");
        }

        // -----------------------------------------------------------
        /// <summary>
        /// Get domain elements details by dimension href
        /// </summary>
        /// <returns></returns>
        public List<NewElement> GetDomainElements(string dimHref)
        {
            if (NewElements == null) NewElements = GetNewElements();
            // Matches domain elements whose ParentDim equals dimHref exactly; an unknown href
            // gives an empty list.
            return NewElements.FindAll(p => p.ElType == "DomainElement" && p.ParentDim == dimHref);
        }

        // -----------
        /// <summary>
        /// Returns true if an element with that element name already exist
        /// </summary>
        /// <param name="elName">Element Name</param>
        /// <returns></returns>
        public bool DoesElementNameExist(string elName)
        {
            if (NewElements == null) NewElements = GetNewElements();

            // Names are compared with ordinal, case-sensitive string equality, so "Sales" and
            // "sales" count as different names.
            if (NewElements.Find(p => p.ElName == elName) != null) return true;
            else return false;
        }

        // -----------
        public bool AddNewElement(NewElement nel)
        {
            // DoesElementNameExist also loads the cache, so NewElements is non-null when Add runs;
            // a duplicate name returns false and leaves the sheet untouched.
            if (DoesElementNameExist(nel.ElName)) return false;
            else
            {
                NewElements.Add(nel);
                WriteNewElements();
                return true;
            }
        }

        // -----------
        public bool EditNewElement(NewElement nel)
        {
            if (NewElements == null) NewElements = GetNewElements();
            // The element to replace is found by its name, so Edit cannot rename: a new name finds
            // nothing and returns false. Removing and then inserting at the same index keeps the
            // row order on the sheet.
            int index = NewElements.FindIndex(p => p.ElName == nel.ElName);
            if (index < 0) return false;
            else
            {
                NewElements.RemoveAt(index);
                NewElements.Insert(index, nel);
                WriteNewElements();
                return true;
            }
        }

        // -----------
        public bool DeleteNewElement(string elName)
        {
            if (NewElements == null) NewElements = GetNewElements();
            // Only the first element with this name is removed; the sheet is then rewritten
            // without it.
            int index = NewElements.FindIndex(p => p.ElName == elName);
            if (index < 0) return false;
            else
            {
                NewElements.RemoveAt(index);
                WriteNewElements();
                return true;
            }
        }

        // -----------
        public NewElement GetNewElementDetailsByName(string elName)
        {
            if (NewElements == null) NewElements = GetNewElements();

            // Returns null when no element has this name.
            return NewElements.Find(p => p.ElName == elName);
        }
        // -----------
        public NewElement GetNewElementDetailsByHref(string elHref)
        {
            if (NewElements == null) NewElements = GetNewElements();

            return NewElements.Find(p => p.ElHref == elHref);
        }
        // -----------
        public string GetNewElementLabelValue(string elHref, string labelRole)
        {

            // A null or empty role falls back to the standard XBRL label role.
            if (labelRole == "" || labelRole == null) labelRole = "http://www.xbrl.org/2003/role/label";
            if (NewElements == null) NewElements = GetNewElements();
            foreach (NewElement el in NewElements)
            {
                if (el.ElHref != elHref) continue;
                // Only Labels is searched, not ArabicLabels. The first element with this href that
                // has the role wins; if none has it, the href itself is returned as the label.
                foreach (string rl in el.Labels.Keys)
                {
                    if (rl == labelRole)
                    {
                        return el.Labels[rl];
                    }
                }
            }
            return elHref;
        }




        //-------------- Buttom Level Methods ---------------------
        private void WriteNewElements()
        {
            // The workbook is unprotected so sheets can be deleted and added, then protected again
            // at the end with the same security code. An exception in between leaves it
            // unprotected.
            CommonData._WORKBOOK.Unprotect(CommonData._PROJECTCONFIG.SecurityCode);
            // The active sheet is remembered because adding a sheet activates the new one; it is
            // selected again before returning.
            Worksheet activeWs = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            Worksheet elementListWs = CommonData._WORKBOOK.Sheets["+Elements"] as Worksheet;

            // Alerts are turned off so Excel deletes the sheet without a confirmation prompt, then
            // turned back on.
            elementListWs.Application.DisplayAlerts = false;
            elementListWs.Visible = XlSheetVisibility.xlSheetVisible;
            elementListWs.Delete();
            elementListWs.Application.DisplayAlerts = true;

            Worksheet footnoteListWs = CommonData._WORKBOOK.Sheets["+FootnoteTexts"] as Worksheet;
            // Sheets.Add with After set to "+FootnoteTexts" and a count of 1 places the rebuilt
            // sheet right after that sheet, so "+FootnoteTexts" must exist.
            elementListWs = CommonData._WORKBOOK.Sheets.Add(Type.Missing, footnoteListWs, 1, Type.Missing) as Worksheet;

            elementListWs.Name = "+Elements";
            // A very hidden sheet does not appear in Excel's Unhide dialog and can be shown again
            // only through code.
            elementListWs.Visible = XlSheetVisibility.xlSheetVeryHidden;
            if (NewElements != null)
            for (int i = 0; i < NewElements.Count; i++)
            {
                // Element i goes to row i + 1 with no header row, matching GetNewElements, which
                // starts at row 1. Column A holds the name, B the type, C the labels and D the
                // data type.
                int row = i + 1;
                elementListWs.Range["A" + row].Value2 = NewElements[i].ElName;
                elementListWs.Range["B" + row].Value2 = NewElements[i].ElType;
                string strLbls = string.Empty;
                foreach (string key in NewElements[i].Labels.Keys)
                {
                    // Labels are stored as role::text pairs joined by ":::"; for roles r1 and r2
                    // the cell reads "r1::t1:::r2::t2".
                    strLbls += key + "::" + NewElements[i].Labels[key];
                    strLbls += ":::";
                }
                // Trailing colons are trimmed so the string ends with the last label text.
                strLbls = strLbls.TrimEnd(':', ':', ':');
                elementListWs.Range["C" + row].Value2 = strLbls;
                // Arabic labels go to column J in the same format, and only when there is at least
                // one, so GetNewElements reads an empty J as no Arabic labels.
                if (NewElements[i].ArabicLabels.Count > 0)
                {
                    string ArabicstrLbls = string.Empty;
                    foreach (string key in NewElements[i].ArabicLabels.Keys)
                    {
                        ArabicstrLbls += key + "::" + NewElements[i].ArabicLabels[key];
                        ArabicstrLbls += ":::";
                    }
                    ArabicstrLbls = ArabicstrLbls.TrimEnd(':', ':', ':');
                    elementListWs.Range["J" + row].Value2 = ArabicstrLbls;
                }
                elementListWs.Range["D" + row].Value2 = NewElements[i].DataType;
                if (NewElements[i].ElType == "PrimaryElement")
                {
                    elementListWs.Range["E" + row].Value2 = NewElements[i].PeriodType;
                    elementListWs.Range["F" + row].Value2 = NewElements[i].BalanceType;
                }
                else if (NewElements[i].ElType == "DomainElement")
                {
                    elementListWs.Range["G" + row].Value2 = NewElements[i].ParentDim;
                    elementListWs.Range["H" + row].Value2 = NewElements[i].ParentHyc;
                }
                else if (NewElements[i].ElType == "HypercubeElement")
                {
                    elementListWs.Range["I" + row].Value2 = NewElements[i].ContextElementType;
                }
            }
            activeWs.Select();
            CommonData._WORKBOOK.Protect(CommonData._PROJECTCONFIG.SecurityCode, true, false);
        }

        // -----------
        private static List<NewElement> NewElements = null;
        /// <summary>
        /// Assigns the static cache itself as well as returning it. Rows are read until the first
        /// empty A cell or row 65535, so elements below a gap are never loaded.
        /// </summary>
        private List<NewElement> GetNewElements()
        {
            NewElements = new List<NewElement>();
            Worksheet elementListWs = CommonData._WORKBOOK.Sheets["+Elements"] as Worksheet;


            for (int row = 1; row <= 65535; row++)
            {
                if (elementListWs.Range["A" + row].Value2 != null)
                {
                    // Any error in a row, such as an empty required cell, a label without "::" or
                    // a duplicate label role, shows a message with the row number and skips that
                    // row; reading then continues.
                    try
                    {
                        NewElement nel = new NewElement();
                        nel.ElName = elementListWs.Range["A" + row].Value2.ToString();
                        nel.ElType = elementListWs.Range["B" + row].Value2.ToString();
                        // Splitting "r1::t1:::r2::t2" on ":::" gives "r1::t1" and "r2::t2", each
                        // then split on "::" into role and text; column C must not be empty.
                        string[] itemList = System.Text.RegularExpressions.Regex.Split(elementListWs.Range["C" + row].Value2.ToString(), ":::");
                        Dictionary<string, string> d = new Dictionary<string, string>();
                        foreach (string item in itemList)
                        {
                            string[] subItem = Regex.Split(item, "::");
                            d.Add(subItem[0], subItem[1]);
                        }
                        nel.Labels = d;
                        if (elementListWs.Range["J" + row].Value2 != null)
                        {
                            itemList = System.Text.RegularExpressions.Regex.Split(elementListWs.Range["J" + row].Value2.ToString(), ":::");
                            d = new Dictionary<string, string>();
                            foreach (string item in itemList)
                            {
                                string[] subItem = Regex.Split(item, "::");
                                d.Add(subItem[0], subItem[1]);
                            }
                            nel.ArabicLabels = d;
                        }

                        nel.DataType = elementListWs.Range["D" + row].Value2.ToString();
                        if (nel.ElType == "PrimaryElement")
                        {
                            nel.PeriodType = elementListWs.Range["E" + row].Value2.ToString();
                            // Balance type is read only for the XBRL monetary item type and only
                            // when F holds a value; otherwise BalanceType is not set here.
                            if (nel.DataType == "http://www.xbrl.org/2003/instance:monetaryItemType" && elementListWs.Range["F" + row].Value2 != null)
                                nel.BalanceType = elementListWs.Range["F" + row].Value2.ToString();
                        }
                        else if (nel.ElType == "DomainElement")
                        {
                            nel.ParentDim = elementListWs.Range["G" + row].Value2.ToString();
                            // A domain element needs a parent dimension in G; the parent hypercube
                            // in H is optional.
                            if (elementListWs.Range["H" + row].Value2 != null)
                                nel.ParentHyc = elementListWs.Range["H" + row].Value2.ToString();
                        }
                        else if (nel.ElType == "HypercubeElement")
                        {
                            nel.ContextElementType = elementListWs.Range["I" + row].Value2.ToString();
                        }
                        NewElements.Add(nel);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("GetNewElements :" + row + Environment.NewLine + ex.Message);
                        continue;
                    }
                }
                else
                {
                    break;
                }
            }

            return NewElements;
        }

        // -----------
        // -----------------------------------------------------------
        /// <summary>
        ///  Static method to Create a element name from its label that
        ///  satisfies the name rules of XBRL.
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        public static string GetNameFromLabel(string label)
        {
            // Characters before the first ASCII letter are skipped; after that only ASCII letters,
            // digits and '-' are kept. For example, "1st Net-Profit (42)" loses the leading '1',
            // the spaces and the parentheses, giving "stNet-Profit42". A label with no ASCII
            // letter gives an empty string.
            StringBuilder strB = new StringBuilder();
            for (int i = 0; i < label.Length; i++)
            {
                // Comparisons use UTF-16 code units, so accented or Arabic letters fall outside
                // these ranges and are dropped.
                int iAsciiValue = (int)label[i];
                if (strB.Length == 0)
                {
                    if ((iAsciiValue >= 65 && iAsciiValue <= 90) ||
                        (iAsciiValue >= 97 && iAsciiValue <= 122))
                    {
                        strB.Append(label[i]);
                        continue;
                    }
                    continue;
                }
                if ((iAsciiValue >= 65 && iAsciiValue <= 90) ||
                    (iAsciiValue >= 97 && iAsciiValue <= 122) ||
                    (iAsciiValue >= 48 && iAsciiValue <= 57) || iAsciiValue == 45)
                {
                    strB.Append(label[i]);
                    continue;
                }
            }
            return strB.ToString();
        }

        // -----------
        // -----------------------------------------------------------
        /// <summary>
        /// Method to get all Dimension Elements to be used in Layout
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllDimensionHrefs()
        {
            // The list object returned by TaxonomyManaging is extended with the hrefs of
            // user-defined elements, then sorted in place with the default culture-sensitive
            // string comparer. Duplicates are kept.
            TaxonomyManaging tm = new TaxonomyManaging();
            List<string> dimHrefList = tm.GetAllDimensionElements();
            List<NewElement> newElDtlList = GetDimensionElements();
            foreach (NewElement el in newElDtlList)
            {
                dimHrefList.Add(el.ElHref);
            }
            dimHrefList.Sort();
            return dimHrefList;
        }

        // -----------
        // -----------------------------------------------------------
        /// <summary>
        /// Method to get all Hypercube Elements to be used in Layout
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllHypercubeHrefs()
        {
            // Same merge and sort as GetAllDimensionHrefs, for hypercubes.
            TaxonomyManaging tm = new TaxonomyManaging();
            List<string> hycHrefList = tm.GetAllHypercubeElements();
            List<NewElement> newElDtlList = GetHypercubeElements();
            foreach (NewElement el in newElDtlList)
            {
                hycHrefList.Add(el.ElHref);
            }
            hycHrefList.Sort();
            return hycHrefList;
        }

        // -----------
        // -----------------------------------------------------------
        /// <summary>
        /// Method to get all Abstract Primary Elements to be used in Layout
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllAbsPrimEls()
        {
            // Same merge and sort, for abstract primary elements.
            TaxonomyManaging tm = new TaxonomyManaging();
            List<string> absPrimEls = tm.GetAllAbstractPrimaryElements();
            List<NewElement> newElDtlList = GetAbsPrimaryElements();
            foreach (NewElement el in newElDtlList)
            {
                absPrimEls.Add(el.ElHref);
            }
            absPrimEls.Sort();
            return absPrimEls;
        }

        // -----------
        // -----------------------------------------------------------
        /// <summary>
        /// Method to get all Primary Elements to be used in Layout
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllPrimaryEls()
        {
            // Same merge and sort, for primary elements.
            TaxonomyManaging tm = new TaxonomyManaging();
            List<string> primEls = tm.GetAllPrimaryElements();
            List<NewElement> newElDtlList = GetPrimaryElements();
            foreach (NewElement el in newElDtlList)
            {
                primEls.Add(el.ElHref);
            }
            primEls.Sort();
            return primEls;
        }
        // -----------
    }
    // ===========================================================
}
