using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace braroMex.braroMexCore.Classes
{
    public class NewElementRep
    {
       

        /// <summary>
        /// Shared by every NewElementRep instance; null means not yet loaded. Each public method
        /// loads it before use, either directly or through DoesElementNameExist.
        /// </summary>
        static List<NewElement> NewElements = null;


        /// <summary>
        /// FindAll returns a new list, so adding to or removing from the result leaves the cache
        /// unchanged, though the elements in it are the cached objects.
        /// </summary>
        public List<NewElement> GetPrimaryElements()
        {
            if (NewElements == null)
            {
                NewElements = GetNewElements();
            }
            return NewElements.FindAll(p => p.ElType == ElementType.PrimaryElement);
        }


        public List<NewElement> GetAbsPrimaryElements()
        {
            if (NewElements == null)
            {
                NewElements = GetNewElements();
            }
            return NewElements.FindAll(p => p.ElType == ElementType.AbstractPrimaryElement);
        }
        public List<NewElement> GetHypercubeElements()
        {
            if (NewElements == null)
            {
                NewElements = GetNewElements();
            }
            return NewElements.FindAll(p => p.ElType == ElementType.HypercubeElement);
        }
        public List<NewElement> GetDimensionElements()
        {
            if (NewElements == null)
            {
                NewElements = GetNewElements();
            }
            return NewElements.FindAll(p => p.ElType == ElementType.DimensionElement);
        }
        public List<NewElement> GetDomainElements()
        {
            if (NewElements == null)
            {
                NewElements = GetNewElements();
            }
            return NewElements.FindAll(p => p.ElType == ElementType.DomainElement);
        }
        /// <summary>
        /// Uses an exact, case-sensitive string comparison on ParentDim, so a domain element whose
        /// ParentDim is null never matches a non-null dimHref.
        /// </summary>
        public List<NewElement> GetDomainElements(string dimHref)
        {
            if (NewElements == null)
            {
                NewElements = GetNewElements();
            }
            return NewElements.FindAll(p => (p.ElType == ElementType.DomainElement && p.ParentDim == dimHref));
        }

        /// <summary>
        /// Matching is on the exact, case-sensitive name, so "Revenue" and "revenue" count as
        /// different elements.
        /// </summary>
        public bool DoesElementNameExist(string elName)
        {
            if (NewElements == null)
            {
                NewElements = GetNewElements();
            }
            if (NewElements.Find(p => p.ElName == elName) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// DoesElementNameExist loads the cache first, which is why NewElements can be used here
        /// without its own null check. A duplicate name returns false and writes nothing; otherwise
        /// the element is appended and the whole sheet is rewritten.
        /// </summary>
        public bool AddNewElement(NewElement nel)
        {
            if (DoesElementNameExist(nel.ElName))
            {
                //Already exists
                return false;
            }
            else
            {
                NewElements.Add(nel);
                WriteNewElements();
                return true;
            }
        }
        /// <summary>
        /// ElName is the lookup key, so this replaces the element with the same name at its old
        /// index, keeping row order, and cannot rename an element. An unknown name returns false
        /// without writing.
        /// </summary>
        public bool EditNewElement(NewElement nel)
        {
            if (NewElements == null)
            {
                NewElements = GetNewElements();
            }
            int i = NewElements.FindIndex(p => p.ElName == nel.ElName);
            if (i < 0)
            {
                //Doesnt exist already
                return false;
            }
            else
            {
                NewElements.RemoveAt(i);
                NewElements.Insert(i, nel);
                WriteNewElements();
                return true;
            }
        }
        /// <summary>
        /// After removal the sheet is rebuilt from the list, so every row below the deleted one
        /// moves up by one.
        /// </summary>
        public bool DeleteNewElement(string elName)
        {
            if (NewElements == null)
            {
                NewElements = GetNewElements();
            }
            int i = NewElements.FindIndex(p => p.ElName == elName);
            if (i < 0)
            {
                //Doesnt exist already
                return false;
            }
            else
            {
                NewElements.RemoveAt(i);
                WriteNewElements();
                return true;
            }
        }
        /// <summary>
        /// Returns the first element with that name, or null when none matches.
        /// </summary>
        public NewElement GetNewElementDetailsByName(string elName)
        {
            if (NewElements == null)
            {
                NewElements = GetNewElements();
            }
            return NewElements.Find(p => p.ElName == elName);
        }
        /// <summary>
        /// Returns the first element whose ElHref matches, or null when none does.
        /// </summary>
        public NewElement GetNewElementDetailsByHref(string elHref)
        {
            if (NewElements == null)
            {
                NewElements = GetNewElements();
            }
            return NewElements.Find(p => p.ElHref == elHref);
        }

        /// <summary>
        /// Deletes and recreates "+Elements" instead of clearing it, so rows left from a longer
        /// earlier list cannot remain. The workbook is unprotected first, because structure
        /// protection blocks adding and deleting sheets, and it is protected again at the end.
        /// </summary>
        void WriteNewElements()
        {

            CommonData._WORKBOOK.Unprotect(CommonData.SecureStringToString(CommonData._PROJECTCONFIG.SecurityCode));
            Microsoft.Office.Interop.Excel.Worksheet currentWorksheetRef = CommonData._WORKBOOK.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
            Microsoft.Office.Interop.Excel.Worksheet refSheet = CommonData._WORKBOOK.Sheets["+Elements"] as Microsoft.Office.Interop.Excel.Worksheet;

            // Turning DisplayAlerts off stops Excel asking for confirmation on Delete; it is
            // turned back on straight after.
            CommonData._WORKBOOK.Application.DisplayAlerts = false;
            refSheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible;
            refSheet.Delete();
            CommonData._WORKBOOK.Application.DisplayAlerts = true;


            Microsoft.Office.Interop.Excel.Worksheet fnTextsRef = CommonData._WORKBOOK.Sheets["+FootnoteTexts"] as Microsoft.Office.Interop.Excel.Worksheet;
            // Inserts one worksheet after "+FootnoteTexts", so the recreated sheet keeps a fixed
            // place in the sheet order.
            refSheet = CommonData._WORKBOOK.Sheets.Add(System.Type.Missing, fnTextsRef, 1, System.Type.Missing) as Microsoft.Office.Interop.Excel.Worksheet;
            refSheet.Name = "+Elements";
            // A very hidden sheet cannot be unhidden from the Excel interface, only from code.
            refSheet.Visible = XlSheetVisibility.xlSheetVeryHidden;

            // An empty or null list leaves the new sheet blank, and the next load then finds no
            // rows.
            if (NewElements == null || NewElements.Count == 0)
            {

            }
            else
            {
                for (int i = 0; i < NewElements.Count; i++)
                {
                    // Rows are 1-based with no header, so element 0 goes to row 1; GetNewElements
                    // also starts reading at row 1.
                    int rowNo = i + 1;
                    refSheet.get_Range("A" + rowNo).Value2 = NewElements[i].ElName;
                    refSheet.get_Range("B" + rowNo).Value2 = NewElements[i].ElType;

                    string labelsString = string.Empty;
                    // Serialises labels as key::value pairs joined by ":::", e.g.
                    // {"en":"Sales","fr":"Ventes"} becomes "en::Sales:::fr::Ventes:::" before
                    // trimming.
                    foreach (string key in NewElements[i].Labels.Keys)
                    {
                        labelsString = labelsString + key + "::" + NewElements[i].Labels[key];
                        labelsString = labelsString + ":::";
                    }
                    // TrimEnd removes every trailing ':' character, which takes off the final
                    // ":::" separator.
                    labelsString = labelsString.TrimEnd(':', ':', ':');

                    refSheet.get_Range("C" + rowNo).Value2 = labelsString;

                    // Column J is written only when Arabic labels exist; on load an empty J leaves
                    // ArabicLabels unset.
                    if (NewElements[i].ArabicLabels.Count > 0)
                    {

                        string arablablesString = string.Empty;
                        foreach (string key in NewElements[i].ArabicLabels.Keys)
                        {
                            arablablesString = arablablesString + key + "::" + NewElements[i].ArabicLabels[key];
                            arablablesString = arablablesString + ":::";
                        }
                        arablablesString = arablablesString.TrimEnd(':', ':', ':');

                        refSheet.get_Range("J" + rowNo).Value2 = arablablesString;

                    }

                    refSheet.get_Range("D" + rowNo).Value2 = NewElements[i].DataType;

                    if (NewElements[i].ElType == ElementType.PrimaryElement)
                    {
                        refSheet.get_Range("E" + rowNo).Value2 = NewElements[i].PeriodType;
                        refSheet.get_Range("F" + rowNo).Value2 = NewElements[i].BalanceType;
                    }
                    else if (NewElements[i].ElType == ElementType.DomainElement)
                    {
                        refSheet.get_Range("G" + rowNo).Value2 = NewElements[i].ParentDim;
                        refSheet.get_Range("H" + rowNo).Value2 = NewElements[i].ParentHyc;
                    }
                    else if (NewElements[i].ElType == ElementType.HypercubeElement)
                    {
                        refSheet.get_Range("I" + rowNo).Value2 = NewElements[i].ContextElementType;
                    }
                }
            }
            // Adding a sheet makes it the active one, so the sheet the user had open is selected
            // again before the workbook is protected with structure protection and without window
            // protection.
            currentWorksheetRef.Select();
            CommonData._WORKBOOK.Protect(CommonData.SecureStringToString(CommonData._PROJECTCONFIG.SecurityCode), true, false);
        }


        /// <summary>
        /// Reads rows from 1 until the first empty cell in column A or row 65535, so a blank name
        /// ends the list even if later rows hold data. It also assigns NewElements itself, and
        /// callers store the same list again from the return value.
        /// </summary>
        List<NewElement> GetNewElements()
        {
            NewElements = new List<NewElement>();
            Microsoft.Office.Interop.Excel.Worksheet refSheet = CommonData._WORKBOOK.Sheets["+Elements"] as Microsoft.Office.Interop.Excel.Worksheet;
            for (int i = 1; i <= 65535; i++)
            {
                if (refSheet.get_Range("A" + i).Value2 != null)
                {
                    try
                    {
                        NewElement nel = new NewElement();
                        nel.ElName = refSheet.get_Range("A" + i).Value2.ToString();
                        nel.ElType = refSheet.get_Range("B" + i).Value2.ToString();
                        // Splits on ":::" and then each part on "::", e.g.
                        // "en::Sales:::fr::Ventes" gives en→Sales and fr→Ventes. An empty C cell,
                        // a part without "::" or a repeated key throws and sends the row to the
                        // catch.
                        string[] labels = Regex.Split(refSheet.get_Range("C" + i).Value2.ToString(), ":::");
                        Dictionary<string, string> pairs = new Dictionary<string, string>();
                        foreach (string s in labels)
                        {
                            string[] pair = Regex.Split(s, "::");
                            pairs.Add(pair[0], pair[1]);
                        }
                        nel.Labels = pairs;
                        if (refSheet.get_Range("J" + i).Value2 != null)
                        {
                            labels = Regex.Split(refSheet.get_Range("J" + i).Value2.ToString(), ":::");
                            pairs = new Dictionary<string, string>();
                            foreach (string s in labels)
                            {
                                string[] pair = Regex.Split(s, "::");
                                pairs.Add(pair[0], pair[1]);
                            }
                            nel.ArabicLabels = pairs;
                        }
                        nel.DataType = refSheet.get_Range("D" + i).Value2.ToString();
                        if (nel.ElType == ElementType.PrimaryElement)
                        {
                            nel.PeriodType = refSheet.get_Range("E" + i).Value2.ToString();
                            // BalanceType is read only for primary elements of the XBRL
                            // monetaryItemType with a value in F; for other primary elements it
                            // stays unset.
                            if (nel.DataType == "http://www.xbrl.org/2003/instance:monetaryItemType" && refSheet.get_Range("F" + i).Value2 != null)
                            {
                                nel.BalanceType = refSheet.get_Range("F" + i).Value2.ToString();
                            }
                        }
                        else if (nel.ElType == ElementType.DomainElement)
                        {
                            // A domain element needs a value in G or the row throws; H is
                            // optional.
                            nel.ParentDim = refSheet.get_Range("G" + i).Value2.ToString();
                            if (refSheet.get_Range("H" + i).Value2 != null)
                            {
                                nel.ParentHyc = refSheet.get_Range("H" + i).Value2.ToString();
                            }
                        }
                        else if (nel.ElType == ElementType.HypercubeElement)
                        {
                            nel.ContextElementType = refSheet.get_Range("I" + i).Value2.ToString();
                        }

                        NewElements.Add(nel);
                    }
                    catch (Exception ex)
                    {
                        // Shows the row number and error, then moves on to the next row. The bad
                        // row is left out of the cache, so the next write drops it from the sheet.
                        MessageBox.Show("GetNewElements :" + i + Environment.NewLine + ex.Message);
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


        /// <summary>
        /// Taxonomy hrefs and the new dimension elements' hrefs are combined and sorted, and
        /// duplicates are not removed. The other three GetAll methods follow the same pattern for
        /// their own element types.
        /// </summary>
        public List<string> GetAllDimensionHrefs()
        {
            TaxonomyManaging tm = new TaxonomyManaging();
            List<string> hrefs = tm.GetAllDimensionElements();
            List<NewElement> newDimElements = GetDimensionElements();
            foreach (NewElement nel in newDimElements)
            {
                hrefs.Add(nel.ElHref);
            }
            hrefs.Sort();
            return hrefs;
        }
        public List<string> GetAllHypercubeHrefs()
        {
            TaxonomyManaging tm = new TaxonomyManaging();
            List<string> hrefs = tm.GetAllHypercubeElements();
            List<NewElement> newDimElements = GetHypercubeElements();
            foreach (NewElement nel in newDimElements)
            {
                hrefs.Add(nel.ElHref);
            }
            hrefs.Sort();
            return hrefs;
        }
        public List<string> GetAllAbsPrimEls()
        {
            TaxonomyManaging tm = new TaxonomyManaging();
            List<string> hrefs = tm.GetAllAbstractPrimaryElements();
            List<NewElement> newDimElements = GetAbsPrimaryElements();
            foreach (NewElement nel in newDimElements)
            {
                hrefs.Add(nel.ElHref);
            }
            hrefs.Sort();
            return hrefs;
        }

        public List<string> GetAllPrimaryEls()
        {
            TaxonomyManaging tm = new TaxonomyManaging();
            List<string> hrefs = tm.GetAllPrimaryElements();
            List<NewElement> newDimElements = GetPrimaryElements();
            foreach (NewElement nel in newDimElements)
            {
                hrefs.Add(nel.ElHref);
            }
            hrefs.Sort();
            return hrefs;
        }

       

    }
    /// <summary>
    /// These strings are what column B stores and what the getters compare against exactly, so
    /// renaming a value would hide rows already saved under the old one.
    /// </summary>
    public static class ElementType
    {
        public const string PrimaryElement = "PrimaryElement";
        public const string AbstractPrimaryElement = "AbstractPrimaryElement";
        public const string HypercubeElement = "HypercubeElement";
        public const string DimensionElement = "DimensionElement";
        public const string DomainElement = "DomainElement";
        /// <summary>
        /// Builds a new list on each call, always in the same order.
        /// </summary>
        public static List<string> GetElementTypes()
        {
            List<string> types = new List<string>() { PrimaryElement, AbstractPrimaryElement, HypercubeElement, DimensionElement, DomainElement };
            return types;
        }
    }

}
