/*
 * For every root, non-tuple layout on a worksheet, this code gathers prior-year labels for primary
 * elements and dimension domain members, plus serial-to-note values. It writes each value straight
 * into the layout's label or note placeholder when that placeholder exists. Otherwise it collects
 * the elements and hands them to the back end, and it may reload the sheet's layouts afterwards. A
 * separate routine reads a tuple layout's relation row into the shared relList and walks each
 * tuple instance while advancing the shared tplRow counter. A date check matches an instance
 * context to the global current period.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Timers;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Tools.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Interop;
using Microsoft.Vbe.Interop.Forms;
using System.Dynamic;
using TXTextControl;
using TaxonomyLoader;
using braroMex.braroMexCore.Classes;
namespace braroMex.braroMexCore.Classes
{
    partial class PriorYearData
    {
        #region "Methods"
        /// <summary>
        /// Covers each layout of the sheet. If a layout has a label or note placeholder, values go
        /// into its cells. Otherwise the affected elements are batched per layout and pushed
        /// through SetUserLabelsInBackEnd or SetSerialNoteInBackEnd. Values that already exist on
        /// the sheet are never overwritten.
        /// </summary>
        private void SetElementUserLabelAndSerialNo(Excel.Worksheet ws, ImportPriorYearArgs args)
        {
            // userlblBl writes single domain labels straight into the note-label placeholder.
            // userlbl reads the existing user labels and pushes batched ones to the back end.
            // serialsNote does the same for serial notes.
            UserLabelsBL userlblBl = new UserLabelsBL();
            UserLabels userlbl = new UserLabels();
            SerialNotes serialsNote = new SerialNotes();
            var activeSh = ws.Name;
            SheetDetails sheetDetail = shtBl.GetSheetDetails(ws.Name,true,true);
            bool isExecute;
            // When ImportPriorYear is set, serial notes are always processed. Otherwise they are
            // processed only when args.flagImportPrior is false.
            if (!ImportPriorYear)
            {
                isExecute = !args.flagImportPrior;
            }
            else
            {
                isExecute = true;
            }
            List<PrimaryElement> serialToNoteEle;
            if (isExecute)
            {
                // Server serial-to-note entries are read from serialXmlDoc for the sheet's
                // extended link. When execution is off, the list is left empty, so every note loop
                // below finds nothing to match.
                serialToNoteEle = srNoteBl.ReadSerialToNote(serialXmlDoc, sheetDetail.ExtendedLink);
            }
            else
            {
                serialToNoteEle = new List<PrimaryElement>();
            }
                 List< LayoutDetails> lyts;
            
            lyts = sheetDetail.Layouts; 
            // List.Reverse works in place, so the Layouts list held by sheetDetail is reversed as
            // well.
            lyts.Reverse();


                 // Count is re-read on each pass because lyts may be replaced further down by a
                 // freshly loaded, reversed list. The index k then carries on into that new list.
                 for (int k = 0; k < lyts.Count; k++)
            {
                List<PrimaryElement> serverlblEleLst = new List<PrimaryElement>();
                List<DomainElement> dimLblEleLst = new List<DomainElement>();
                List<PrimaryElement> serverNoteEleLst = new List<PrimaryElement>();
                LayoutDetails lyt = lyts[k] as LayoutDetails;
                // The labels and notes the user has already entered for this layout. They are used
                // only to skip elements that already have a value.
                var domainLstWithUserlbl = userlbl.GetLytUserDefDomLabel(ws, lyt);
                var primeEleWithUserLbl = userlbl.GetLytUserDefPrimLabel(ws, lyt);
                var serialWithNotes = serialsNote.GetLytSerialToNotes(ws, lyt);
                // Tuple layouts and non-root layouts are skipped entirely; no labels or notes are
                // set for them.
                if (!lyt.isTupleLayout() && lyt.IsRoot)
                {
                    // Find returns null when no placeholder carries the flag. Each null
                    // placeholder switches its kind of value from a direct cell write to back-end
                    // collection.
                    var lblPlaceholder = lyt.Placeholders.Find(x => x.HasUserLbl == true);
                    var lblPlaceholderText = lyt.Placeholders.Find(x => x.HasUserLbl2 == true);
                    var noteUserlblPlaceholderText = lyt.Placeholders.Find(x => x.HasUserLbl3 == true);
                    var serialLblPlaceholder = lyt.Placeholders.Find(x => x.HasUserLbl4 == true);
                    // A vertical label placeholder means dimension domains run across the top
                    // columns and primary elements run down the rows. The else branch handles the
                    // opposite orientation.
                    if (lyt.IsPlaceholderVertical(lblPlaceholder))
                    {
                        // Column letters are turned into numbers with Asc so they can be looped
                        // over. Chr turns them back for cell lookups on the table's start row.
                        for (int col = lyt.TablePlaceholder.StartCol.Asc(); col <= lyt.TablePlaceholder.EndCol.Asc(); col++)
                        {
                            var dimlst = GetPlaceholderValue.GetTopDimensionDomainForCell(col.Chr(),lyt.TablePlaceholder.StartRow, ref ws, ref lyt);
                            
                            if (dimlst != null)
                            {
                                foreach (var dimEle in dimlst)
                                {
                                    // Only the standard label role is read for domain members.
                                    // Members without such a label are ignored.
                                    String dimLabelValue = ImpLblLinkBase.GetLabelValue(dimEle.DomHref, "http://www.xbrl.org/2003/role/label");
                                    if (!String.IsNullOrEmpty(dimLabelValue))
                                    {
                                        bool isDimExist = false;
                                        // domainLstWithUserlbl is keyed by dimension href. A
                                        // domain counts as already labelled only when its href
                                        // appears under the same dimension key. The scan has no
                                        // break, so it checks every key.
                                        foreach (var domExist in domainLstWithUserlbl)
                                        {
                                            if (domExist.Key == dimEle.DimHref)
                                            {
                                                if (domExist.Value.Find(x => x.DomHref == dimEle.DomHref) != null)
                                                {
                                                    isDimExist = true;
                                                }
                                            }
                                        }
                                        if (!isDimExist)
                                        {
                                            // With a note-label placeholder present, the label is
                                            // written immediately through SetUserLabel. Otherwise
                                            // the member is tagged with its label and queued for
                                            // the back end.
                                            if (noteUserlblPlaceholderText != null)
                                            {
                                                userlblBl.SetUserLabel(ref ws, ref lyt, dimEle.DomHref, dimLabelValue, ref noteUserlblPlaceholderText);
                                            }
                                            else
                                            {
                                                dimEle.UserLabel = dimLabelValue;
                                                dimLblEleLst.Add(dimEle);
                                            }
                                        }
                                    }
                                }
                                    
                            }  
                        }
                        for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
                        {
                            // Hidden rows are skipped. The address is the start column letter
                            // joined with the row number, so column "B" and row 12 give "B12".
                            if (!Convert.ToBoolean(ws.get_Range((lyt.TablePlaceholder.StartCol + row)).EntireRow.Hidden))
                            {
                                var prmEle = GetPlaceholderValue.GetPrimaryElementForCell(lyt.TablePlaceholder.StartCol, row, ref ws, ref lyt, lblPlaceholder);
                                if (prmEle != null)
                                {
                                    String primaryEleLabelValue = ImpLblLinkBase.GetLabelValue(prmEle);
                                    if (!String.IsNullOrEmpty(primaryEleLabelValue))
                                    {
                                        // A primary element gets the server label only when
                                        // primeEleWithUserLbl holds no entry with the same href.
                                        if (primeEleWithUserLbl.Find(x => x.ElHref == prmEle.ElHref) == null)
                                        {
                                            if (lblPlaceholderText != null)
                                            {
                                                // The label is written into the label-text
                                                // placeholder's column, on the same row as the
                                                // element.
                                                ws.get_Range((lblPlaceholderText.StartCol + row)).Value2 = primaryEleLabelValue;
                                            }
                                            else
                                            {
                                                prmEle.UserLabel = primaryEleLabelValue;
                                                serverlblEleLst.Add(prmEle);
                                            }
                                        }
                                    }
                                    // serverNote is declared once per element, so a note found for
                                    // one server entry stays set while later entries are checked.
                                    String serverNote = String.Empty;
                                    if (serialToNoteEle != null)
                                    {
                                        foreach (var prmEleInSer in serialToNoteEle)
                                        {
                                            // Server entries are matched on the element id taken
                                            // from the href. With the same label role the note is
                                            // taken directly. With a different role, the entry's
                                            // label under its own role must equal this element's
                                            // label value.
                                            if (prmEleInSer.ElHref.ElementId() == prmEle.ElHref.ElementId())
                                            {
                                                if (prmEleInSer.LabelRole == prmEle.LabelRole)
                                                {
                                                    serverNote = prmEleInSer.SerialNote.ToNullString();
                                                }
                                                else
                                                {
                                                    string labelValue = txm.GetLabelValue(prmEleInSer.ElHref, prmEleInSer.LabelRole);
                                                    if (labelValue == prmEle.LabelValue)
                                                    {
                                                        serverNote = prmEleInSer.SerialNote.ToNullString();
                                                    }
                                                }
                                                if (!String.IsNullOrEmpty(serverNote))
                                                {
                                                    // The note is applied only when the sheet holds no
                                                    // note for this href yet. The loop stops only after
                                                    // the note has been written or queued.
                                                    if (serialWithNotes.Find(x => x.ElHref == prmEle.ElHref && x.SerialNote != null) == null)
                                                    {
                                                        if (serialLblPlaceholder != null)
                                                        {
                                                            ws.get_Range((serialLblPlaceholder.StartCol + row)).Value2 = serverNote;
                                                        }
                                                        else
                                                        {
                                                            // With no serial placeholder, the note is stored on
                                                            // the element and queued for SetSerialNoteInBackEnd
                                                            // after the layout is processed.
                                                            prmEle.SerialNote = serverNote;
                                                            serverNoteEleLst.Add(prmEle);
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // Horizontal orientation: primary elements are read from each column on
                        // the table's start row, and their labels and notes go into the
                        // placeholder rows of that same column.
                        for (int col = lyt.TablePlaceholder.StartCol.Asc(); col <= lyt.TablePlaceholder.EndCol.Asc(); col++)
                        {
                            var prmEle = GetPlaceholderValue.GetPrimaryElementForCell(col.Chr(), lyt.TablePlaceholder.StartRow, ref ws, ref lyt, lblPlaceholder);
                            if (prmEle != null)
                            {
                                String primaryEleLabelValue = ImpLblLinkBase.GetLabelValue(prmEle);

                                if (!String.IsNullOrEmpty(primaryEleLabelValue))
                                {
                                    if (primeEleWithUserLbl.Find(x => x.ElHref == prmEle.ElHref) == null)
                                    {
                                        if (lblPlaceholderText != null)
                                        {
                                            // The cell address is the column letter plus the
                                            // label-text placeholder's start row, e.g. column 5 →
                                            // "E" plus that row.
                                            ws.get_Range(col.Chr() + lblPlaceholderText.StartRow).Value2 = primaryEleLabelValue;
                                        }
                                        else
                                        {
                                            prmEle.UserLabel = primaryEleLabelValue;
                                            serverlblEleLst.Add(prmEle);
                                        }
                                    }
                                }
                                String serverNote = String.Empty;
                                if (serialToNoteEle != null)
                                {
                                    foreach (var prmEleInSer in serialToNoteEle)
                                    {
                                        // This uses the same matching as the vertical branch.
                                        // Here, though, the loop stops at the first non-empty
                                        // note, whether or not the sheet already had one for this
                                        // element.
                                        if (prmEleInSer.ElHref.ElementId() == prmEle.ElHref.ElementId())
                                        {
                                            if (prmEleInSer.LabelRole == prmEle.LabelRole)
                                            {
                                                serverNote = prmEleInSer.SerialNote.ToNullString();
                                            }
                                            else
                                            {
                                                string labelValue = txm.GetLabelValue(prmEleInSer.ElHref, prmEleInSer.LabelRole);
                                                if (labelValue == prmEle.LabelValue)
                                                {
                                                    serverNote = prmEleInSer.SerialNote.ToNullString();
                                                }
                                            }
                                            if (!String.IsNullOrEmpty(serverNote))
                                            {
                                                if (serialWithNotes.Find(x => x.ElHref == prmEle.ElHref && x.SerialNote != null) == null)
                                                {
                                                    if (serialLblPlaceholder != null)
                                                    {
                                                        ws.get_Range(col.Chr() + serialLblPlaceholder.StartRow).Value2 = serverNote;
                                                    }
                                                    else
                                                    {
                                                        prmEle.SerialNote = serverNote;
                                                        serverNoteEleLst.Add(prmEle);
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // In this orientation, dimension domain members come from the left side of
                        // each visible row, starting in the table's start column.
                        for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
                        {
                            if (!Convert.ToBoolean(ws.get_Range((lyt.TablePlaceholder.StartCol + row)).EntireRow.Hidden))
                            {
                                var dimLabelValue = GetPlaceholderValue.GetLftDimenstionDomainForCell(lyt.TablePlaceholder.StartCol, row, ref ws, ref lyt);

                                if (dimLabelValue != null)
                                {
                                    foreach (var dimEle in dimLabelValue)
                                    {
                                        String dimValueLabelValue = ImpLblLinkBase.GetLabelValue(dimEle.DomHref, "http://www.xbrl.org/2003/role/label");
                                        if (!String.IsNullOrEmpty(dimValueLabelValue))
                                        {
                                            bool isDimExist = false;
                                            foreach (var domExist in domainLstWithUserlbl)
                                            {
                                                if (domExist.Key == dimEle.DimHref)
                                                {
                                                    if (domExist.Value.Find(x => x.DomHref == dimEle.DomHref) != null)
                                                    {
                                                        isDimExist = true;
                                                    }
                                                }
                                            }
                                            // Members already labelled under the same dimension
                                            // are left alone. The rest are written through the
                                            // note-label placeholder or queued on the layout.
                                            if (!isDimExist)
                                            {
                                                if (noteUserlblPlaceholderText != null)
                                                {
                                                    userlblBl.SetUserLabel(ref ws, ref lyt, dimEle.DomHref, dimValueLabelValue, ref noteUserlblPlaceholderText);
                                                }
                                                else
                                                {
                                                    dimEle.UserLabel = dimValueLabelValue;
                                                    dimLblEleLst.Add(dimEle);
                                                }
                                            }
                                        }
                                    }
                                   
                                }
                            }
                        }

                    }
                   
                    // A back-end push happens when either label placeholder is missing and
                    // something was queued. Labels already written to cells are not part of these
                    // lists.
                    if (lblPlaceholderText == null || noteUserlblPlaceholderText == null)
                    {
                        if (serverlblEleLst.Count > 0 || dimLblEleLst.Count > 0)
                        {
                            userlbl.SetUserLabelsInBackEnd(ws, lyt, serverlblEleLst, dimLblEleLst);
                            UserLabelsBL userlabelsbl = new UserLabelsBL();
                            // When ShowUserLabel reports true, the sheet's layouts are reloaded
                            // and reversed again. This keeps the loop index working in the same
                            // reversed order.
                            if (userlabelsbl.ShowUserLabel(ws, false))
                            {
                                List<LayoutDetails> updatedlyts = lytBl.GetLayoutDetailsFromSheet(ws.Name, true);
                                if (updatedlyts != null)
                                {
                                    updatedlyts.Reverse();
                                    lyts = updatedlyts;
                                }
                            }
                        }
                    }
                    // Serial notes go to the back end only when the layout has no serial
                    // placeholder and at least one note was queued.
                    if (serialLblPlaceholder == null)
                    {
                        if (serverNoteEleLst.Count > 0)
                        {
                            serialsNote.SetSerialNoteInBackEnd(ws, lyt, serverNoteEleLst);
                            SerialToNotesBL serialsbl = new SerialToNotesBL();
                            // A true result from ShowSerialToNote causes the same reload and
                            // reversal of layouts as after the label push.
                            if (serialsbl.ShowSerialToNote(ws, false))
                            {
                                List<LayoutDetails> updatedlyts = lytBl.GetLayoutDetailsFromSheet(ws.Name, true);
                                if (updatedlyts != null)
                                {
                                    updatedlyts.Reverse();
                                    lyts = updatedlyts;
                                }
                            }
                        }
                    }
                }
             }
        }

        /// <summary>
        /// Reads each column's value from the layout's tuple relation row and appends it to
        /// relList. Then tplRow starts at the table's first row and moves down by one per tuple
        /// instance in insData.TplTnst.
        /// </summary>
        private void FillTupleInstance(Excel.Worksheet ws, LayoutDetails lyt)
        {


            for (var c = lyt.TablePlaceholder.StartCol.Asc(); c <= lyt.TablePlaceholder.EndCol.Asc(); c++)
            {
                // The cell value is cast to object before ToNullString, so an empty cell gives
                // that helper's result instead of failing on a null Value2.
                String relCellVal = ((object)ws.get_Range(c.Chr() + "" + lyt.GetTupleRelationRow()).Value2).ToNullString();
                relList.Add(relCellVal);
            }
            tplRow = lyt.TablePlaceholder.StartRow;
            foreach (var tupleIns in insData.TplTnst)
            {
             
                    // Each tuple instance starts with its own empty relation builder, so nothing
                    // carries over between instances.
                    StringBuilder tupleRel = new StringBuilder();
                    FillTupleInstanceRec(ws, lyt, tupleIns, tupleRel);
                    tplRow++;
                
            }
        }

        private void FillTupleInstanceRec(Excel.Worksheet ws, LayoutDetails lyt, TupleInstance tupleIns, StringBuilder tupleRel)
        {
        }

        


        /// <summary>
        /// Returns true only when the context's dates fit the global current period. Instant
        /// contexts are checked against a single date, duration contexts against both ends.
        /// </summary>
        private Boolean isDateMatchTuple(Excel.Worksheet ws, LayoutDetails lyt, InstanceContext insCntx, String prmTag)
        {
            DateTime curStartDate = GetPlaceholderValue.GlobalCurrentStartDate();
            DateTime curEndDate = GetPlaceholderValue.GlobalCurrentEndDate();

            bool isIns = false;
            // For an instant tagged with the period-start label role, the expected date is the day
            // before the current start. A period starting on the first of a month therefore
            // matches an instant on the last day of the previous month. Any other instant must
            // equal the current end date.
            if (insCntx.IsInstant)
            {
                if (prmTag != null && prmTag.Contains("@http://www.xbrl.org/2003/role/periodStartLabel"))
                {
                    if (insCntx.InstanceDate == curStartDate.AddDays(-1))
                    {
                        isIns = true;
                    }
                }
                else
                {
                    if (insCntx.InstanceDate == curEndDate)
                    {
                        isIns = true;
                    }
                }
            }
            else
            {
                // Duration contexts must match both the current start and end exactly. DateTime
                // equality also compares the time of day.
                if (insCntx.PeriodStartDate == curStartDate && insCntx.PeriodEndDate == curEndDate)
                {
                    isIns = true;
                }
            }
            return isIns;
        }
        #endregion
    }
}
