/*
 * Stores HTML text keyed by a range name and a sheet ID in the workbook sheet named by
 * FootnoteSheetName: column A holds the range name, column B the sheet ID, and column C or D the
 * text, picked by the forFootnote flag. Text longer than 32700 characters is split into prefixed
 * chunks written across columns from a configured start column, spilling onto overflow sheets
 * named FootnoteSheetName plus a digit 0 to 4. GetFootnote finds a row by scanning column A down
 * to the first empty cell, and the RowNo it returns feeds SetFootnote. SetFootnoteText clears the
 * old chunks before writing, and GetFootnoteText reassembles them. Every method works on the
 * static CommonData._WORKBOOK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    public class FootNotes
    {
        /// <summary>
        /// Maximum chunk cells per row on one sheet; SetFootNoteCellLimit can replace it from the
        /// FootnoteCellsLimit app setting, and it also decides when reading and clearing move on to
        /// the next overflow sheet.
        /// </summary>
        static int FootnoteCellsLimit = 100; //using multiple sheets to store footnote that cannot fit into 1 sheet
        public static String FootnoteSheetName = "+FootnoteTexts";
        /// <summary>
        /// Prefix written before every chunk; GetFootnoteText strips exactly paddingChar.Length
        /// characters from each chunk, so changing it breaks reading text already stored.
        /// </summary>
        private static string paddingChar="ABC";
        /// <summary>
        /// RangeName and SheetID are the lookup key kept in columns A and B, RowNo is the footnote
        /// sheet row, and HtmlText stays null when a lookup finds empty text.
        /// </summary>
        public string RangeName;
        public string HtmlText;
        public string SheetID;
        public int RowNo;
        /// <summary>
        /// A value that fails to convert throws, and the empty catch swallows it, leaving the
        /// current limit in place.
        /// </summary>
        public static void SetFootNoteCellLimit()
        {
            try
            {
                FootnoteCellsLimit = Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings["FootnoteCellsLimit"]);
            }
            catch
            {
            }
 
        }
        /// <summary>
        /// Overwrites columns A and B of row fn.RowNo with the key, then stores the text in C when
        /// forFootnote is false or in D when true. RowNo must be a real row of at least 1, such as
        /// the one GetFootnote returns for a new key.
        /// </summary>
        public static void SetFootnote(FootNotes fn,bool forFootnote)
        {
            Microsoft.Office.Interop.Excel.Worksheet footnotesheet = CommonData._WORKBOOK.Sheets[FootnoteSheetName] as Microsoft.Office.Interop.Excel.Worksheet;
            footnotesheet.Range["A" + fn.RowNo].Value2 = fn.RangeName;
            footnotesheet.Range["B" + fn.RowNo].Value2 = fn.SheetID;
            if (!forFootnote)
                SetFootnoteText(footnotesheet.Range["C" + fn.RowNo], fn.HtmlText, forFootnote);
            else
                SetFootnoteText(footnotesheet.Range["D" + fn.RowNo], fn.HtmlText, forFootnote);
            GC.Collect();
 
        }

        /// <summary>
        /// Clears the row's previous text first, so a shorter new text leaves no stale chunks
        /// behind. Text of up to 32700 characters goes straight into the given cell, while longer
        /// text is written only as chunk cells and leaves that cell cleared.
        /// </summary>
        private static void SetFootnoteText(Microsoft.Office.Interop.Excel.Range range, string fnHtml,bool forFootnote)
        {
            ClearFootnoteText(range, forFootnote);
            if (fnHtml.Length > 32700)
            {
                // Example: 70000 characters gives Ceiling(70000 / 32700.00) = Ceiling(2.14) = 3
                // chunks; dividing by a double keeps the fraction, so the last partial chunk is
                // counted.
                int noOfParts = Convert.ToInt32(Math.Ceiling((fnHtml.Length / 32700.00)));

                Microsoft.Office.Interop.Excel.Worksheet ws = null;
                
                string startCol = String.Empty;
                if (!forFootnote)
                    startCol = System.Configuration.ConfigurationSettings.AppSettings["PartFootNoteStartCol"];
                else
                    startCol = System.Configuration.ConfigurationSettings.AppSettings["PartTextBlockStartCol"];

                // Pass 0 writes to the main sheet and passes 1 to 5 write to the overflow sheets
                // with suffix 0 to 4. A pass stops once noOfParts is below FootnoteCellsLimit
                // times the pass number, so with 3 chunks and a limit of 100, pass 1 stops at
                // once.
                for (int i = 0; i < 6; i++)
                {
                    if (noOfParts < FootnoteCellsLimit * i)
                        break;

                    if (i == 0)
                    {
                        //The actual range name
                        ws = CommonData._WORKBOOK.Sheets[FootnoteSheetName] as Microsoft.Office.Interop.Excel.Worksheet;
                    }
                    else
                    {
                        ws = CommonData._WORKBOOK.Sheets[FootnoteSheetName + (i - 1)] as Microsoft.Office.Interop.Excel.Worksheet;
                    }
                    // Sets how many chunks go on this sheet: the remainder on the last sheet, or
                    // the full limit when more chunks remain beyond it. For 3 chunks and a limit
                    // of 100 this is 3, so endCol is startCol plus 2.
                    int halfRows = noOfParts % FootnoteCellsLimit;
                    if (noOfParts > FootnoteCellsLimit * (i + 1))
                    {
                        halfRows = FootnoteCellsLimit;
                    }
                    string endCol = ExtensionMethods.Chr(startCol.Asc() + halfRows - 1);

                    // index is the chunk number, which picks the slice starting at index * 32700;
                    // pass i starts at i * 100.
                    int index = i * 100;
                    int asciiCharValue = startCol.Asc();
                    for (; asciiCharValue <= endCol.Asc(); index++, asciiCharValue++)
                    {
                        // A failing cell write is ignored, and the loop goes on to the next chunk.
                        try
                        {
                            // The last chunk takes the rest of the string. With 70000 characters,
                            // chunk 2 starts at 65400, and 3 * 32700 = 98100 exceeds the length,
                            // so that chunk gets the final 4600 characters.
                            if ((index + 1) * 32700 > fnHtml.Length)
                            {
                                ws.Range[asciiCharValue.Chr() + range.Row].Value2 = paddingChar + fnHtml.Substring(index * 32700);
                            }
                            else
                            {
                                ws.Range[asciiCharValue.Chr() + range.Row].Value2 = paddingChar + fnHtml.Substring(index * 32700, 32700);
                            }
                        }
                        catch
                        {
                        } 
                    }
                }
            }
            else
            {
                range.Value2 = fnHtml;
            }
        }
        
        /// <summary>
        /// Returns the cell's own value when it has one. Otherwise it rebuilds long text from chunk
        /// cells on the same row, starting at the configured column, stripping paddingChar from
        /// each chunk and appending the chunks in column order. It yields an empty string when no
        /// chunk exists.
        /// </summary>
        private static string GetFootnoteText(Microsoft.Office.Interop.Excel.Range range, bool forFootnote)
        {
            if (range.Value2 != null)
            {
                return range.Value2.ToString();
            }
            else
            {
                string startCol = String.Empty;
                if (!forFootnote)
                    startCol = System.Configuration.ConfigurationSettings.AppSettings["PartFootNoteStartCol"];
                else
                    startCol = System.Configuration.ConfigurationSettings.AppSettings["PartTextBlockStartCol"];
            
                StringBuilder str = new StringBuilder();
                Microsoft.Office.Interop.Excel.Worksheet wsrange = null;
                for (int i = 0; i < 6; i++)
                {
                    string chrs = startCol;

                    if (i == 0)
                    {
                        //The actual footnote range
                        wsrange = CommonData._WORKBOOK.Sheets[FootnoteSheetName] as Microsoft.Office.Interop.Excel.Worksheet;
                    }
                    else
                    {
                        wsrange = CommonData._WORKBOOK.Sheets[FootnoteSheetName + (i-1)] as Microsoft.Office.Interop.Excel.Worksheet;
                    }
                    string suffix = wsrange.Name;
                    int rowNum = range.Row;
                    
                    // j counts down from the limit for each chunk read. A sheet with fewer than
                    // FootnoteCellsLimit chunks leaves j above zero and is treated as the last
                    // sheet, while a full sheet sends the loop on to the next overflow sheet.
                    int j = FootnoteCellsLimit;
                    while (wsrange.Range[chrs + range.Row].Value2 != null)
                    {
                        string strTemp = wsrange.Range[chrs + range.Row].Value2.ToString();
                        str.Append(strTemp.Substring(paddingChar.Length));
                        chrs = ExtensionMethods.Chr(chrs.Asc() + 1);
                        j--;
                    }
                    if (j > 0)
                        break;
                }
                return str.ToString();
            }
        }
      
        /// <summary>
        /// With rowNo 0, scans column A from row 1 to the first empty cell and returns the row
        /// whose A and B equal namedRange and shtName, with its text loaded. If no row matches, it
        /// returns a new entry whose RowNo is that first empty row, so passing it to SetFootnote
        /// appends a row. With a nonzero rowNo, it reads that row's text without checking columns A
        /// and B.
        /// </summary>
        public static FootNotes GetFootnote(string shtName, string namedRange,int rowNo,bool forFootnote)
        {
            Microsoft.Office.Interop.Excel.Worksheet footnotesheet = CommonData._WORKBOOK.Sheets[FootnoteSheetName] as Microsoft.Office.Interop.Excel.Worksheet;
            
            if (rowNo == 0)
            {
                int i;
                for (i = 1; i <= 65535; i++)
                {
                    var a = footnotesheet.Range["A" + i].Value2;
                    var b = footnotesheet.Range["B" + i].Value2;
                    if (a == null)
                        break;
                    if (a != null && b != null)
                    {
                        string checkNamedRange = a.ToString();
                        string checkSheetName = b.ToString();
                        if (checkNamedRange == namedRange && checkSheetName == shtName)
                        {
                            FootNotes fn = new FootNotes();
                            fn.RangeName = checkNamedRange;
                            fn.SheetID = checkSheetName;
                            fn.RowNo = i;
                            string fnText = string.Empty;
                            if (!forFootnote)
                            {
                                fnText = GetFootnoteText(footnotesheet.Range["C" + i], forFootnote);
                                if (fnText != string.Empty)
                                    fn.HtmlText = fnText;
                            }
                            else
                            {
                                fnText = GetFootnoteText(footnotesheet.Range["D" + i], forFootnote);
                                if (fnText != string.Empty)
                                    fn.HtmlText = fnText;
                            }
                            GC.Collect();
                            return fn;
                        }
                    }
                }
                FootNotes fn1 = new FootNotes();
                fn1.RangeName = namedRange;
                fn1.SheetID = shtName;
                fn1.HtmlText = String.Empty;
                // After the loop, i is the row where column A was empty, or 65536 if every scanned
                // row was filled.
                fn1.RowNo = i;
                return fn1;

            }
            else
            {
                FootNotes fn = new FootNotes();
                fn.RangeName = namedRange;
                fn.SheetID = shtName;
                string fnText = string.Empty;
                if (!forFootnote)
                {
                    fnText = GetFootnoteText(footnotesheet.Range["C" + rowNo], forFootnote);
                }
                else
                {
                    fnText = GetFootnoteText(footnotesheet.Range["D" + rowNo], forFootnote);
                }
                if (fnText != string.Empty)
                    fn.HtmlText = fnText;
                fn.RowNo = rowNo;
                return fn;
            }
        }

        /// <summary>
        /// With rowNo 0, clears the text of every row matching both keys, not just the first.
        /// Columns A and B keep the key, so the row stays registered and GetFootnote can still find
        /// it.
        /// </summary>
        public static void ClearFootnote(string shtName, string namedRange,int rowNo,bool forFootnote)
        {
            Microsoft.Office.Interop.Excel.Worksheet footnotesheet = CommonData._WORKBOOK.Sheets[FootnoteSheetName] as Microsoft.Office.Interop.Excel.Worksheet;
            if (rowNo == 0)
            {
                for (int i = 1; i <= 65535; i++)
                {
                    var a = footnotesheet.Range["A" + i].Value2;
                    var b = footnotesheet.Range["B" + i].Value2;
                    if (a == null)
                        break;
                    if (a != null)
                    {
                        string checkNamedRange = a.ToString();
                        string checkSheetName = b.ToString();
                        if (checkNamedRange == namedRange && checkSheetName == shtName)
                        {
                            if (!forFootnote)
                            {
                                ClearFootnoteText(footnotesheet.Range["C" + i],forFootnote);
                            }
                            else
                            {
                                ClearFootnoteText(footnotesheet.Range["D" + i], forFootnote);
                            }
                        }
                    }
                }
            }
            else
            {
                if (!forFootnote)
                {
                    ClearFootnoteText(footnotesheet.Range["C" + rowNo], forFootnote);
                }
                else
                {
                    ClearFootnoteText(footnotesheet.Range["D" + rowNo], forFootnote);
                }
            }
        }
        
        /// <summary>
        /// Works on the same row of the main sheet and of each overflow sheet: it empties the
        /// direct C or D cell, then empties chunk cells from the configured start column until the
        /// first empty cell or until FootnoteCellsLimit cells are done.
        /// </summary>
        private static void ClearFootnoteText(Microsoft.Office.Interop.Excel.Range range,bool forFootnote)
        {
            for (int i = 0; i < 6; i++)
            {
                Microsoft.Office.Interop.Excel.Worksheet wsrange = null;
                if (i == 0)
                {
                    wsrange = CommonData._WORKBOOK.Sheets[FootnoteSheetName] as Microsoft.Office.Interop.Excel.Worksheet;
                }
                else
                {
                    wsrange = CommonData._WORKBOOK.Sheets[FootnoteSheetName + (i - 1)] as Microsoft.Office.Interop.Excel.Worksheet;
                }
                
                string startCol = String.Empty;
                if (!forFootnote)
                {
                    wsrange.Range["C" + range.Row].Value2 = String.Empty;
                    startCol = System.Configuration.ConfigurationSettings.AppSettings["PartFootNoteStartCol"];
                }
                else
                {
                    wsrange.Range["D" + range.Row].Value2 = String.Empty;
                    startCol = System.Configuration.ConfigurationSettings.AppSettings["PartTextBlockStartCol"];
                }
                
                string chrs = startCol;
                
                for (int j = FootnoteCellsLimit; j > 0; j--)
                {
                    if (wsrange.Range[chrs + range.Row].Value2 != null)
                    {
                        wsrange.Range[chrs + range.Row].Value2 = String.Empty;
                        chrs = ExtensionMethods.Chr(chrs.Asc() + 1);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns one entry per row with both keys set, stopping at the first empty cell in column
        /// A. A row is kept only if its direct text cell or its first chunk cell on the main sheet
        /// is non-null, and HtmlText is left unloaded.
        /// </summary>
        public static List<FootNotes> GetAllFootnotesWithoutText(bool forFootnote)
        {
            List<FootNotes> fnList = new List<FootNotes>();
            Microsoft.Office.Interop.Excel.Worksheet wsrange = CommonData._WORKBOOK.Sheets[FootnoteSheetName] as Microsoft.Office.Interop.Excel.Worksheet;
            var i = 1;
            string relCol = string.Empty;
            string actCol = string.Empty;
            if (!forFootnote)
            {
                relCol = "C";
                actCol = System.Configuration.ConfigurationSettings.AppSettings["PartFootNoteStartCol"];
            }
            else
            {
                relCol = "D";
                actCol = System.Configuration.ConfigurationSettings.AppSettings["PartTextBlockStartCol"];
            }
            string colA= "A";
            string colB= "B";
            for (i = 1; i <= 65535; i++)
            {
                var a = wsrange.Range[colA + i].Value2;
                var b = wsrange.Range[colB + i].Value2;
                if (a == null)
                    break;
                if (a != null && b != null)
                {
                    string checkNamedRange = a.ToString();
                    string checkSheetName = b.ToString();

                    bool isTrue = false;
                    if (wsrange.Range[relCol + i].Value2 != null)
                        isTrue = true;
                    else if (wsrange.Range[actCol + i].Value2 != null)
                        isTrue = true;

                    if (!isTrue)
                        continue;

                    FootNotes fn = new FootNotes();
                    fn.RangeName = checkNamedRange;
                    fn.SheetID = checkSheetName;
                    fn.RowNo = i;
                    fnList.Add(fn);
                }
            }
            return fnList;
        }
    }
}
