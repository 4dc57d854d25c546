/*
 * Gathers and stores a layout's serial-to-note texts as PrimaryElement lists. GetLytSerialToNotes
 * reads them from the layout's #SERIAL# placeholder, or from its MAINSHEET block when it has none.
 * AddNote turns each tag and text cell pair into an element. SetSerialNoteInBackEnd merges new
 * texts into what GetLytSerialToNotes returns, deletes the old block and writes a new one where
 * #SEND# stood, so #SEND# stays last.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The serial-to-note texts of a layout's line items: shown in its #SERIAL# placeholder, or kept hidden in MAINSHEET
    /// (columns F:G, a block #SERSTART#, layout id, line-item tag and text rows, #SEREND#, before #SEND#: SavePlcInfoBL's form)
    /// </summary>
    internal class SerialNotes
    {
        #region Methods

        /// <summary>
        /// The layout's line items that have a serial-to-note text (SerialNote), from its placeholder or from MAINSHEET
        /// </summary>
        public List<PrimaryElement> GetLytSerialToNotes(Worksheet ws, LayoutDetails lyt)
        {
            List<PrimaryElement> eles = new List<PrimaryElement>();
            Placeholder serial = lyt.Placeholders.Find(p => p.PlaceholderId == PlaceholderIdentifier.Serial);
            Placeholder prim = lyt.GetPrecedencePlaceholder(PlaceholderIdentifier.Primary);
            // Without a primary placeholder there is nowhere to take line-item tags from, so
            // nothing is read.
            if (prim == null)
                return eles;
            bool vertical = lyt.IsPlaceholderVertical(prim);
            if (serial != null)
            {
                // Vertical layouts take one item per table row: the tag from the left primary
                // column and the text from the serial column. The next loop does the same for each
                // table column, using the top primary row and the serial row.
                for (int r = lyt.TablePlaceholder.StartRow; vertical && r <= lyt.TablePlaceholder.EndRow; r++)
                    AddNote(eles, ws.get_Range(lyt.GetLeftPrimaryCol() + r).Value2, ws.get_Range(serial.StartCol + r).Value2);
                for (int c = lyt.TablePlaceholder.StartCol.Asc(); !vertical && c <= lyt.TablePlaceholder.EndCol.Asc(); c++)
                    AddNote(eles, ws.get_Range(c.Chr() + lyt.GetTopPrimaryRow()).Value2, ws.get_Range(c.Chr() + serial.StartRow).Value2);
                return eles;
            }
            Worksheet main = CommonData._WORKBOOK.Sheets["MAINSHEET"] as Worksheet;
            // A whole-cell, case-sensitive search of column F for the layout id. The block's text
            // rows start on the next row.
            Range start = ((Range)main.Columns[6]).Find(lyt.LayoutID, main.Cells[1, 6], XlFindLookIn.xlFormulas, XlLookAt.xlWhole, XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true);
            if (start == null || start.Column != 6)
                return eles;
            // Reading stops at #SEREND# or at the first empty F cell.
            for (int row = start.Row + 1; main.get_Range("F" + row).Value2.ToNullString() != "#SEREND#" && main.get_Range("F" + row).Value2 != null; row++)
                AddNote(eles, main.get_Range("F" + row).Value2, main.get_Range("G" + row).Value2);
            return eles;
        }

        private void AddNote(List<PrimaryElement> eles, object tag, object note)
        {
            string tagText = tag.ToNullString();
            string noteText = note.ToNullString();
            // A pair with no tag or no text adds nothing, so blank table rows are skipped.
            if (string.IsNullOrEmpty(tagText) || string.IsNullOrEmpty(noteText))
                return;
            PrimaryElement pri = new PrimaryElement();
            pri.SetElHrfLabRol(tagText);
            pri.SerialNote = noteText;
            eles.Add(pri);
        }

        /// <summary>
        /// Keeps the serial-to-note texts of a layout without a #SERIAL# placeholder in MAINSHEET (its block replaced)
        /// </summary>
        public void SetSerialNoteInBackEnd(Worksheet ws, LayoutDetails lyt, List<PrimaryElement> prmEles)
        {
            Startup.UnlockAllSheets("MAINSHEET");
            Worksheet main = CommonData._WORKBOOK.Sheets["MAINSHEET"] as Worksheet;
            List<PrimaryElement> all = GetLytSerialToNotes(ws, lyt);
            // A line item that is given again replaces its kept text instead of adding a second
            // row.
            foreach (PrimaryElement pri in prmEles)
            {
                all.RemoveAll(p => p.ElHref == pri.ElHref);
                all.Add(pri);
            }
            Range start = ((Range)main.Columns[6]).Find(lyt.LayoutID, main.Cells[1, 6], XlFindLookIn.xlFormulas, XlLookAt.xlWhole, XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true);
            if (start != null && start.Column == 6)
            {
                int row = start.Row;
                while (main.get_Range("F" + row).Value2.ToNullString() != "#SEREND#")
                    row++;
                // Deletes from the #SERSTART# row above the layout id down to #SEREND#, shifting
                // cells up. This runs before the #SEND# search, so the row found is the one after
                // the shift.
                main.get_Range("F" + (start.Row - 1), "G" + row).Delete(XlDeleteShiftDirection.xlShiftUp);
            }
            Range end = main.Cells.Find("#SEND#", main.Cells[1, 6], XlFindLookIn.xlFormulas, XlLookAt.xlWhole, XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true);
            // The new block starts on the #SEND# row and overwrites it; #SEND# is written again
            // after #SEREND#. For example, with #SEND# at row 10 and two notes: F10 #SERSTART#,
            // F11 the layout id, F12:G13 the notes, F14 #SEREND#, F15 #SEND#. With no #SEND#, the
            // block starts at row 1.
            int r = end == null ? 1 : end.Row;
            main.get_Range("F" + r).Value2 = "#SERSTART#";
            main.get_Range("F" + (r + 1)).Value2 = lyt.LayoutID;
            r += 2;
            foreach (PrimaryElement pri in all)
            {
                main.get_Range("F" + r).Value2 = pri.GetElHrfLabRol();
                main.get_Range("G" + r).Value2 = pri.SerialNote;
                r++;
            }
            main.get_Range("F" + r).Value2 = "#SEREND#";
            main.get_Range("F" + (r + 1)).Value2 = "#SEND#";
            Startup.LockAllSheets("MAINSHEET");
        }

        #endregion
    }
}
