/*
 * Marks primary elements that have guidance notes with an in-sheet hyperlink. For each layout of
 * the sheet, SetNotes reads primary-element text from either the top primary row or the left
 * primary column. It builds a key from the element id, the bracketed code of the sheet's extended
 * link title and the label role. It then checks that key against CommonData._GUIDANCENOTESELEMENT.
 * Matching elements get a "[i]" hyperlink beside them, in the row above the table or in the
 * reference column, and column C is narrowed at the end.
 */
using System;
using System.Linq;
using braroMex.braroMexCore.IBusinessLogic;
using braroMex.braroMexCore.BusinessLogic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;
using braroMex.braroMexCore.Classes;
namespace braroMex.braroMexCore.Classes
{
    class GuidanceNote
    {
        /// <summary>
        /// This method has been modified to support dynamic hyperlinks provided in the technical schemes. 
        /// The guidance notes dynamically referenced in the table now.
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="sht"></param>
        public void SetNotes(Microsoft.Office.Interop.Excel.Worksheet ws, SheetDetails sht)
        {
            // Returning here when there is no sheet or no layouts also skips the column C width
            // change at the end.
            if (sht == null || sht.Layouts == null) return;
            // The FilingInformation sheet is left untouched, including its column C width.
            if (ws.Name == "FilingInformation") return;
             foreach (var level_RecoData in sht.Layouts)
             {
                 // The #PRIM# placeholder decides the orientation: horizontal tables hold primary
                 // elements across a row, otherwise they run down a column.
                 var placeholder = level_RecoData.GetPrecedencePlaceholder("#PRIM#");
                 bool isPlaceholderHorizontal = level_RecoData.IsPlaceholderHorizontal(placeholder);
                 TaxonomyManaging taxonomyLoader = new TaxonomyManaging();
                 TaxonomyLoader.TaxonomyManaging.ExtendedLink extendedLink = taxonomyLoader.GetExtendedLinkByPresRoleUri(sht.ExtendedLink);
                 // Keeps the title up to and including the first ']', e.g. "[105.00] Assets" gives
                 // "[105.00]"; a title without ']' gives an empty code because IndexOf returns -1
                 // and the length becomes 0.
                 string ELRCode = extendedLink.Title.Substring(0, extendedLink.Title.IndexOf(']') + 1);
                 string _labelRole = "";

                if (isPlaceholderHorizontal)
                {
                   int primaryRow = level_RecoData.GetTopPrimaryRow();
                   // Links go in the row directly above the table, one per column whose primary
                   // element has a note.
                   int row = level_RecoData.TablePlaceholder.StartRow - 1;
                   // Columns are walked as character codes via Asc and turned back into letters
                   // with Chr, so each address is a column letter followed by the row number.
                   for (int i = level_RecoData.TablePlaceholder.StartCol.Asc(); i <= level_RecoData.TablePlaceholder.EndCol.Asc(); ++i)
                   {
                       Microsoft.Office.Interop.Excel.Range cell = (Microsoft.Office.Interop.Excel.Range)ws.get_Range(i.Chr() + primaryRow, Type.Missing);
                       if (cell.Value2 == null) continue;
                       
                       _labelRole = "";
                       PrimaryElement highLevelElements = new PrimaryElement();
                       // The cell text is parsed into an element reference and a label role; a
                       // role whose ELR part is "label" enters the key as "standard label", and
                       // any other role is kept as it is.
                       highLevelElements.SetElHrfLabRol(cell.Value2.ToNullString());
                       if (highLevelElements.LabelRole.ElrPart() == "label") { _labelRole = "standard label"; }
                       else { _labelRole = highLevelElements.LabelRole.ElrPart(); }

                       // Key shape is element id, ELR code and role joined by underscores, e.g. id
                       // X, code "[105.00]" and role label give "X_[105.00]_standard label".
                       string concatenatedItem = highLevelElements.ElHref.ElementId()+"_"+ELRCode+"_"+_labelRole;
                       if (IsGuidanceNotePresent(concatenatedItem))
                       {
                           Microsoft.Office.Interop.Excel.Range cmnt_cell1 = (Microsoft.Office.Interop.Excel.Range)ws.get_Range(i.Chr() + row, Type.Missing);
                           // The hyperlink is added with an empty address and sub-address,
                           // carrying the GuidanceNotes tooltip and the "[i]" display text.
                           ws.Hyperlinks.Add(cmnt_cell1, string.Empty, string.Empty, HyperlinkToolTip, Hyperlink);
                           cmnt_cell1.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignCenter;
                       }
                   }
                }
                else
                {
                    // In vertical tables the element text is read from the left primary column,
                    // and the link goes into the reference column of the same row.
                    string vLeft = level_RecoData.GetLeftPrimaryCol();
                    string vRef = level_RecoData.GetReferenceCol();
                    for (int i = level_RecoData.TablePlaceholder.StartRow; i <= level_RecoData.TablePlaceholder.EndRow; ++i)
                    {
                       Microsoft.Office.Interop.Excel.Range cell = (Microsoft.Office.Interop.Excel.Range)ws.get_Range(vLeft + i, Type.Missing);
                       if (cell.Value2 == null) continue;
                       _labelRole = "";
                       PrimaryElement highLevelElements = new PrimaryElement();
                       highLevelElements.SetElHrfLabRol(cell.Value2.ToNullString());
                       if (highLevelElements.LabelRole.ElrPart() == "label") { _labelRole = "standard label"; }
                       else { _labelRole = highLevelElements.LabelRole.ElrPart(); }

                       string concatenatedItem = highLevelElements.ElHref.ElementId() + "_" + ELRCode + "_" + _labelRole;
                       if (IsGuidanceNotePresent(concatenatedItem))
                       {
                          Microsoft.Office.Interop.Excel.Range cmnt_cell1 = (Microsoft.Office.Interop.Excel.Range)ws.get_Range(vRef + i, Type.Missing);
                          ws.Hyperlinks.Add(cmnt_cell1, string.Empty, string.Empty, HyperlinkToolTip, Hyperlink);
                          cmnt_cell1.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                       }
                    }
                }
             }

            // Runs once after all layouts, including when Layouts is empty but not null.
            ws.get_Range("C1", Type.Missing).EntireColumn.ColumnWidth = 3;
        }

        /// <summary>
        /// Tests the built key for membership in CommonData._GUIDANCENOTESELEMENT, so the key
        /// format above must match the entries held there.
        /// </summary>
        private bool IsGuidanceNotePresent(string elementid)
        {
            if (CommonData._GUIDANCENOTESELEMENT.Contains(elementid)) { return true; }
            else { return false; }
        }

        /// <summary>
        /// Tooltip and display text passed to every hyperlink that SetNotes adds.
        /// </summary>
        public const string HyperlinkToolTip = "GuidanceNotes";
        public const string Hyperlink = "[i]";
    }   

}
