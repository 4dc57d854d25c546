/*
 * Reads instruction records from an XML source into Instructions objects, then writes instruction
 * text onto an Excel worksheet for each layout of a sheet. getInstructionDetails maps each
 * "Elements" child of the root to an object and fills any [entryPoint] placeholder in its link
 * with the current taxonomy entry file name. SetInstruction reads from
 * CommonData.ElementInstruction. For layouts whose primary placeholder is vertical, it writes
 * sheet-level messages into column D and element-level messages beside each matching table row.
 * For other layouts it writes only the sheet-level messages. Backslash markers inside the messages
 * decide which spans are bolded, underlined or hyperlinked.
 */
using braroMex.braroMexCore;
using braroMex.braroMexCore.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// One instruction record, holding the XML attributes as strings so SetInstruction can match
    /// them by substring against sheet names, element ids, view modes and taxonomy names.
    /// </summary>
    class Instructions
    {
        /// <summary>
        /// Matched with Contains, so it can name several sheets or elements: it is tested against
        /// the sheet name for "Sheet" records and against the row's element id for "Element"
        /// records.
        /// </summary>
        public string InstId { get; set; }
        /// <summary>
        /// Compared for exact equality with the sheet name, and only for "Element" records.
        /// </summary>
        public string SheetId { get; set; }
        /// <summary>
        /// Read from the "isType" attribute; SetInstruction handles only "Sheet" and "Element" and
        /// ignores any other value.
        /// </summary>
        public string InstType { get; set; }
        /// <summary>
        /// Tested with Contains against the sheet's MinimumTagStatus, so it can list several
        /// statuses; a status of "None" matches every record.
        /// </summary>
        public string ViewMode { get; set; }
        /// <summary>
        /// Must contain the first underscore-separated part of the taxonomy file name for an
        /// element instruction to be written.
        /// </summary>
        public string EntryPoint { get; set; }
        public string InstMsg { get; set; }
        /// <summary>
        /// Null when the XML element has no LinkAddress attribute; otherwise it has [entryPoint]
        /// already replaced.
        /// </summary>
        public string LinkAddress { get; set; }

        //To get the instructions from the xml  into the class for referencing purpose
        public static List<Instructions> getInstructionDetails()
        {
            // Takes every "Elements" child of the document root, in document order, and builds one
            // record per child.
            XDocument umXML = CommonData.GetXml("Instructions");
            var InstDetails = umXML.Root.Elements("Elements").Select(xele => xele).ToList();
            List<Instructions> returnDetails = new List<Instructions>();
            // The taxonomy file name is resolved once, outside the loop, and reused for every
            // record's link placeholder.
            string taxonomyUsed = TaxonomyLoader.TaxonomyManaging._DTS.EntryPath;
            if (taxonomyUsed != string.Empty)
            {
                taxonomyUsed = System.IO.Path.GetFileNameWithoutExtension(taxonomyUsed);
            }
            foreach (XElement ins in InstDetails)
            {
                Instructions insGetDetail = new Instructions();
                // Id, SheetId, isType, ViewMode, EntryPoint and ElementText are required:
                // XElement.Attribute returns null for a missing one, so reading .Value then throws
                // NullReferenceException.
                insGetDetail.InstId = ins.Attribute("Id").Value;
                insGetDetail.SheetId = ins.Attribute("SheetId").Value;
                insGetDetail.InstType = ins.Attribute("isType").Value;
                insGetDetail.ViewMode = ins.Attribute("ViewMode").Value;
                insGetDetail.EntryPoint = ins.Attribute("EntryPoint").Value;
                insGetDetail.InstMsg = ins.Attribute("ElementText").Value;
                // LinkAddress is the one optional attribute, checked for null before it is read.
                if (ins.Attribute("LinkAddress") != null)
                {
                    insGetDetail.LinkAddress = ins.Attribute("LinkAddress").Value;
                    // For an entry path such as "dir/name_suffix.xsd", the placeholder becomes
                    // "name_suffix", because only the extension is stripped here.
                    insGetDetail.LinkAddress = insGetDetail.LinkAddress.Replace("[entryPoint]", taxonomyUsed);
                }
                returnDetails.Add(insGetDetail);
            }
            return returnDetails;
        }

        /// <summary>
        /// Returns at once when the sheet or its layout list is null; otherwise it visits every
        /// layout in order and writes into cells of ws in place.
        /// </summary>
        public void SetInstruction(Microsoft.Office.Interop.Excel.Worksheet ws, SheetDetails sht)
        {
            if (sht == null || sht.Layouts == null) return;
            var LEBL = new LayoutEditorBL();
            foreach (var Layout in sht.Layouts)
            {
                // The orientation of the precedence placeholder for "#PRIM#" selects between the
                // per-row path and the sheet-only path in the else branch below.
                var primPH = Layout.GetPrecedencePlaceholder("#PRIM#");
                var vertPrim = Layout.IsPlaceholderVertical(primPH);
                if (vertPrim == true)
                {
                    // The column that holds the primary element labels; each table row's label is
                    // read from this column.
                    var prim = Layout.GetLeftPrimaryCol();

                    // Walks every row from StartRow to EndRow inclusive, so each row gets its own
                    // pass over all instructions.
                    for (int r = Layout.TablePlaceholder.StartRow; r <= Layout.TablePlaceholder.EndRow; r++)
                    {
                        Excel.Range rng2 = ws.get_Range(prim + r, Type.Missing);
                        // Rows with an empty label cell are skipped, so they receive neither
                        // element nor sheet instructions.
                        if (rng2.Value2 == null) continue;
                        var label = new PrimaryElement();
                        // The label text is turned into a PrimaryElement whose ElHref supplies the
                        // element id matched against InstId below.
                        label.SetElHrfLabRol(rng2.Value2.ToNullString());
                        foreach (var ins in CommonData.ElementInstruction)
                        {
                            //To ensure that the carriage return is formated
                            Instructions insres = ins;
                            // Instructions is a class, so insres and ins are the same object; the
                            // literal backslash-n pair is turned into a real newline and stored on
                            // the shared record itself.
                            insres.InstMsg = ins.InstMsg.Replace("\\n", '\n'.ToString());

                            //To remove xml date 
                            var taxonomyUsed = TaxonomyLoader.TaxonomyManaging._DTS.EntryPath;
                            taxonomyUsed = System.IO.Path.GetFileNameWithoutExtension(taxonomyUsed);
                            // Keeps only the part before the first underscore: "name_suffix.xsd"
                            // becomes "name_suffix" and then "name", which is tested against
                            // EntryPoint and for "sg-fsh".
                            taxonomyUsed = taxonomyUsed.Split('_')[0];
                            if (ins.InstType == "Sheet")
                            {
                                // Sheet instructions are written only on the first table row;
                                // since empty rows were skipped earlier, nothing is written for
                                // them when the first row's label cell is empty.
                                if (r > Layout.TablePlaceholder.StartRow)
                                {
                                    continue; //Sheet lvl instruction only one time
                                }
                                // The sheet name must occur in InstId, and the view mode must
                                // contain the sheet's status unless that status is "None".
                                if (ins.InstId.Contains(sht.SheetName) && (ins.ViewMode.Contains(sht.MinimumTagStatus) || sht.MinimumTagStatus == "None"))
                                {
                                    var display = ins.InstMsg;
                                    // Row defaults to 4; each L marker that is present is removed
                                    // from the text, and the last one that matches wins, so a text
                                    // holding L1 and L3 goes to row 6.
                                    int dr = 4;
                                    if (display.Contains("L1"))
                                    {
                                        display = display.Replace("L1", string.Empty);
                                        dr = 4;
                                    }
                                    if (display.Contains("L2"))
                                    {
                                        display = display.Replace("L2", string.Empty);
                                        dr = 5;
                                    }
                                    if (display.Contains("L3"))
                                    {
                                        display = display.Replace("L3", string.Empty);
                                        dr = 6;
                                    }
                                    if (display.Contains("L4"))
                                    {
                                        display = display.Replace("L4", string.Empty);
                                        dr = 7;
                                    }

                                    // The target row is unhidden and wrapping is turned off before
                                    // text is written.
                                    ws.get_Range("D" + dr, Type.Missing).EntireRow.Hidden = false;
                                    ws.get_Range("D" + dr, Type.Missing).WrapText = false;
                                    if (ins.InstMsg.Contains("\\bNOT\\u"))
                                    {
                                        int bold = ins.InstMsg.IndexOf("\\b") + 1;
                                        int unable = ins.InstMsg.IndexOf("\\u");
                                        int lengthBetweenBU = unable - bold - 1;
                                        // Positions were taken from InstMsg, while the text
                                        // written is display with the markers replaced.
                                        display = display.Replace("\\bNOT\\u", "NOT");
                                        ws.get_Range("D" + dr, Type.Missing).Value2 = display;
                                        ws.get_Range("D" + dr, Type.Missing).get_Characters(bold, lengthBetweenBU).Font.Underline = true;
                                        ws.get_Range("D" + dr, Type.Missing).get_Characters(bold, lengthBetweenBU).Font.Bold = true;
                                    }
                                    else if (sht.SheetName == "FullSetOfFinancialStatements")
                                    {
                                        // On this sheet the NT markers override the row chosen by
                                        // the L markers: NT 1 to NT 4 give rows 4 to 7, and NT 5
                                        // gives row 9.
                                        if (display.Contains("NT 1"))
                                        {
                                            display = display.Replace("NT 1", string.Empty);
                                            dr = 4;
                                        }
                                        if (display.Contains("NT 2"))
                                        {
                                            display = display.Replace("NT 2", string.Empty);
                                            dr = 5;
                                        }
                                        if (display.Contains("NT 3"))
                                        {
                                            display = display.Replace("NT 3", string.Empty);
                                            dr = 6;
                                        }
                                        if (display.Contains("NT 4"))
                                        {
                                            display = display.Replace("NT 4", string.Empty);
                                            dr = 7;
                                            ws.get_Range("D" + dr, Type.Missing).RowHeight = 20;
                                        }
                                        // Row 9 gets a fixed height of 27 and top alignment, and
                                        // row 7 under NT 4 gets a height of 20.
                                        if (display.Contains("NT 5"))
                                        {
                                            display = display.Replace("NT 5", string.Empty);
                                            dr = 9;
                                            ws.get_Range("D" + dr, Type.Missing).RowHeight = 27; //to be compatible for IE
                                            ws.get_Range("D" + dr, Type.Missing).VerticalAlignment = Excel.XlVAlign.xlVAlignTop;
                                        }
                                        // Visibility, wrap and shrink are set again here because
                                        // dr may have changed since the same settings were made
                                        // above.
                                        ws.get_Range("D" + dr, Type.Missing).EntireRow.Hidden = false;
                                        ws.get_Range("D" + dr, Type.Missing).WrapText = false;
                                        ws.get_Range("D" + dr, Type.Missing).ShrinkToFit = false;
                                        ws.get_Range("D" + dr, Type.Missing).Value2 = display;

                                    }
                                    else
                                    {
                                        ws.get_Range("D" + dr, Type.Missing).Value2 = display;
                                    }
                                    // Every sheet-level message ends with the same style: white
                                    // solid fill, brown bold font and no shrink-to-fit.
                                    ws.get_Range("D" + dr, Type.Missing).Interior.Pattern = Excel.XlPattern.xlPatternSolid;
                                    ws.get_Range("D" + dr, Type.Missing).Interior.ColorIndex = ExcelColor2003.White;
                                    ws.get_Range("D" + dr, Type.Missing).Font.ColorIndex = ExcelColor2003.Brown;
                                    ws.get_Range("D" + dr, Type.Missing).Font.Bold = true;
                                    ws.get_Range("D" + dr, Type.Missing).ShrinkToFit = false;
                                }
                            }
                            else if (ins.InstType == "Element")

                            {
                                //Hard-coded values, due to the link for link address is every element. Can consider converting it to general code
                                if (ins.InstId.Contains(label.ElHref.ElementId()) && ins.SheetId == sht.SheetName && (ins.ViewMode.Contains(sht.MinimumTagStatus) || sht.MinimumTagStatus == "None") && ins.EntryPoint.Contains(taxonomyUsed))
                                {
                                    // The instruction column is found from the table's end column
                                    // offset by three with Asc and Chr, so messages sit to the
                                    // right of the table on the same row.
                                    var horzSt = Convert.ToInt32(Layout.TablePlaceholder.EndCol.Asc()) + 3;
                                    var horSt = horzSt.Chr();
                                    var display = ins.InstMsg;
                                    ws.get_Range(horSt + r, Type.Missing).Font.ColorIndex = ExcelColor2003.Brown; // to be uniform for the font colour, however might be subject to changes depending on the brief.
                                    string displayMsg = ins.InstMsg;
                                    displayMsg = displayMsg.Replace("\\ball\\u", "all");
                                    displayMsg = displayMsg.Replace("\\bin dollars per share.\\u", "in dollars per share.");
                                    displayMsg = displayMsg.Replace("\\bactual number of shares.\\u", "actual number of shares.");
                                    displayMsg = displayMsg.Replace("\\bagrees to the non-compliance with accounting standards\\u", "agrees to the non-compliance with accounting standards");
                                    displayMsg = displayMsg.Replace("\\b\\u", string.Empty);
                                    displayMsg = displayMsg.Replace("\\h", string.Empty);

                                    ws.get_Range(horSt + r, Type.Missing).Value2 = displayMsg;
                                    // A hyperlink covering the whole cell is added to LinkAddress,
                                    // and its default underline is removed so that only the \h
                                    // span is underlined later.
                                    if (ins.InstMsg.Contains("\\h"))
                                    {
                                        ws.Hyperlinks.Add(ws.get_Range(horSt + r, Type.Missing), ins.LinkAddress, " ", string.Empty, displayMsg);
                                        ws.get_Range(horSt + r, Type.Missing).Font.Underline = Excel.XlUnderlineStyle.xlUnderlineStyleNone;
                                    }
                                    if (ins.InstId == "sg-as_DisclosureOfCompleteSetOfFinancialStatementsTextBlock") //Since notes is to keep changin
                                    {
                                        var boldStart = ins.InstMsg.IndexOf("\\b") + 1;
                                        var underlineStart = ins.InstMsg.IndexOf("\\u");
                                        var lbU = underlineStart - boldStart - 1;
                                        var designS = ins.InstMsg.LastIndexOf("\\b") - 3;
                                        var designEn = ins.InstMsg.LastIndexOf("\\u") - 3;
                                        var lbE = designEn - designS - 2;
                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(boldStart, lbU).Font.Underline = true;
                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(boldStart, lbU).Font.Bold = true;

                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(designS, lbE).Font.Underline = true;
                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(designS, lbE).Font.Bold = true;
                                    }
                                    else if (ins.InstMsg.Contains("\\bin dollars per share.\\u"))
                                    {

                                        var boldStart = ins.InstMsg.IndexOf("\\b") + 1;
                                        var underlineStart = ins.InstMsg.IndexOf("\\u");
                                        var lbU = underlineStart - boldStart - 1;
                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(boldStart, lbU).Font.Underline = true;
                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(boldStart, lbU).Font.Bold = true;
                                    }
                                    else if (ins.InstMsg.Contains("\\bactual number of shares.\\u"))
                                    {

                                        var boldStart = ins.InstMsg.IndexOf("\\b") + 1;
                                        var underlineStart = ins.InstMsg.IndexOf("\\u");
                                        var lbU = underlineStart - boldStart - 1;
                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(boldStart, lbU).Font.Underline = true;
                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(boldStart, lbU).Font.Bold = true;
                                    }
                                    else if (ins.InstMsg.Contains("\\bagrees to the non-compliance with accounting standards\\u"))
                                    {

                                        // This phrase is only bolded, not underlined.
                                        var boldStart = ins.InstMsg.IndexOf("\\b") + 1;
                                        var underlineStart = ins.InstMsg.IndexOf("\\u");
                                        var lbU = underlineStart - boldStart - 1;

                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(boldStart, lbU).Font.Bold = true;
                                    }
                                    else if (ins.InstMsg.Contains("\\b\\u"))
                                    {
                                        var boldStart = ins.InstMsg.IndexOf("\\b\\u") + 1;
                                        var underlineStart = ins.InstMsg.IndexOf("\\b\\u", boldStart);
                                        var lbU = underlineStart - boldStart - 1;
                                        display = display.Replace("\\b\\u", string.Empty);
                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(boldStart, lbU).Font.Underline = true;
                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(boldStart, lbU).Font.Bold = true;
                                    }
                                    // Within display, the \h span runs from one after the first \h
                                    // to the next \h: for "See \hguide\h now" the start is 5 and
                                    // the length is 11-5-1=5, which covers "guide" in "See guide
                                    // now"; that span turns blue and underlined, while the rest of
                                    // the cell stays brown.
                                    if (ins.InstMsg.Contains("\\h"))
                                    {
                                        var boldStart = display.IndexOf("\\h") + 1;
                                        var underlineStart = display.IndexOf("\\h", boldStart);
                                        var lbU = underlineStart - boldStart - 1;
                                        ws.get_Range(horSt + r, Type.Missing).Font.ColorIndex = ExcelColor2003.Brown;
                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(boldStart, lbU).Font.Underline = true;
                                        ws.get_Range(horSt + r, Type.Missing).get_Characters(boldStart, lbU).Font.ColorIndex = ExcelColor2003.Blue;
                                    }
                                    // The sheet is selected before the cell, because Excel can
                                    // only select a range on the active sheet.
                                    ws.Select(Type.Missing);
                                    ws.get_Range(horSt + r, Type.Missing).Select();
                                    ws.get_Range(horSt + r, Type.Missing).WrapText = true;
                                    ws.get_Range(horSt + r, Type.Missing).Interior.Pattern = Excel.XlPattern.xlPatternSolid;
                                    ws.get_Range(horSt + r, Type.Missing).Interior.ColorIndex = ExcelColor2003.White;
                                    // Taxonomy names containing "sg-fsh" get a 35-wide instruction
                                    // column; all others get 60.
                                    if (taxonomyUsed.Contains("sg-fsh"))
                                    {
                                        ws.get_Range(horSt + r, Type.Missing).EntireColumn.ColumnWidth = 35;
                                    }
                                    else
                                    {
                                        ws.get_Range(horSt + r, Type.Missing).EntireColumn.ColumnWidth = 60;
                                    }
                                    ws.get_Range(horSt + r, Type.Missing).VerticalAlignment = Excel.XlVAlign.xlVAlignTop;
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (var ins in CommonData.ElementInstruction)
                    {
                        if (ins.InstType == "Sheet")
                        {
                            if (ins.InstId.Contains(sht.SheetName) && (ins.ViewMode.Contains(sht.MinimumTagStatus) || sht.MinimumTagStatus == "None"))
                            {
                                var display = ins.InstMsg;
                                int dr = 4;
                                if (display.Contains("L1"))
                                {
                                    display = display.Replace("L1", string.Empty);
                                    dr = 4;
                                }
                                if (display.Contains("L2"))
                                {
                                    display = display.Replace("L2", string.Empty);
                                    dr = 5;
                                }
                                if (display.Contains("L3"))
                                {
                                    display = display.Replace("L3", string.Empty);
                                    dr = 6;
                                }
                                if (display.Contains("L4"))
                                {
                                    display = display.Replace("L4", string.Empty);
                                    dr = 7;
                                }

                                ws.get_Range("D" + dr, Type.Missing).EntireRow.Hidden = false;
                                ws.get_Range("D" + dr, Type.Missing).WrapText = false;
                                // InstMsg is not given its newline conversion on this path, so any
                                // backslash-n pair in it is written as is.
                                if (ins.InstMsg.Contains("\\bNOT\\u"))
                                {
                                    int bold = ins.InstMsg.IndexOf("\\b") + 1;
                                    int unable = ins.InstMsg.IndexOf("\\u");
                                    int lengthBetweenBU = unable - bold - 1;
                                    display = display.Replace("\\bNOT\\u", "NOT");
                                    ws.get_Range("D" + dr, Type.Missing).Value2 = display;
                                    ws.get_Range("D" + dr, Type.Missing).get_Characters(bold, lengthBetweenBU).Font.Underline = true;
                                    ws.get_Range("D" + dr, Type.Missing).get_Characters(bold, lengthBetweenBU).Font.Bold = true;
                                }
                                else
                                {
                                    ws.get_Range("D" + dr, Type.Missing).Value2 = display;
                                }
                                ws.get_Range("D" + dr, Type.Missing).Interior.Pattern = Excel.XlPattern.xlPatternSolid;
                                ws.get_Range("D" + dr, Type.Missing).Interior.ColorIndex = ExcelColor2003.White;
                                ws.get_Range("D" + dr, Type.Missing).Font.ColorIndex = ExcelColor2003.Brown;
                                ws.get_Range("D" + dr, Type.Missing).Font.Bold = true;
                                ws.get_Range("D" + dr, Type.Missing).ShrinkToFit = false;
                            }
                        }
                    }
                }
            }

        }
    }
}
