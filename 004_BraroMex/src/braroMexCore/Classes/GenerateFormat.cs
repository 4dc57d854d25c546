/*
 * Formats the data-entry worksheets of an Excel workbook from layout metadata and taxonomy element
 * types, and draws the sheet headers, top menu buttons and Introduction-sheet controls. Format is
 * the entry point for one sheet: it checks that the sheet qualifies, runs FormatLayout on each
 * layout, then calls WriteDateFormulaToAllSheets, WriteUnitScaleForSheets and HideExtraLytRows in
 * that order. FormatLayout and FormatCell resolve each primary element to a data type, expanding
 * custom types into a SimpleRestriction, and pass the cells to FormatPrimaryRange, which sets
 * locking, colours, number formats and data validation. Many of the public methods place their
 * edits between Startup.UnlockAllSheets and Startup.LockAllSheets. The Introduction sheet's expand
 * and collapse buttons share one static state string, IntroImageState, which decides the next
 * background image and button pair.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.UI.Forms;
using Microsoft.Office.Core;
using Microsoft.VisualBasic.Compatibility.VB6;
using TaxonomyLoader;
using braroMex.IXVIVEL.UI.UserControls;
using static braroMex.IXVIVEL.Classes.Constant;
using braroMex.braroMexCore.UI.UserControls;



namespace braroMex.braroMexCore.Classes
{
    partial class GenerateFormat
    {
        /// <summary>
        /// Lower and upper bounds written into the decimal and whole-number validation rules by
        /// FormatPrimaryRange. Both are formatted with G17 before Excel receives them. NumericZero
        /// and NumericOne replace the lower bound for the non-negative and positive integer types.
        /// </summary>
        public const double NumericMinValue = -9.99999999999999E+14;
        public const double NumericMaxValue = 9.99999999999999E+14;
        public const double NumericZero = 0.0;
        public const double NumericOne = 1.0;
        /// <summary>
        /// Size in points of the top-menu button images. The Create*Image methods use the width to
        /// work out the next button's x position, and the Help, Toolbox, Home and Legend click
        /// handlers set a clicked button back to this size.
        /// </summary>
        public const double ToolboxImgWidth = 36.00;
        public const double ToolboxImgHeight = 36.00;

        /// <summary>
        /// The four names below serve two purposes: with .png appended they are the Introduction
        /// background image file names, and they are the values IntroImageState can hold. There is
        /// one name for each combination of the filing-errors panel and the steps panel being
        /// collapsed or expanded.
        /// </summary>
        public const string Intro_ErrorCollapse_StepsCollapse = "Intro_ErrorCollapse_StepsCollapse";
        public const string Intro_ErrorCollapse_StepsExpand = "Intro_ErrorCollapse_StepsExpand";
        public const string Intro_ErrorExpand_StepsCollapse = "Intro_ErrorExpand_StepsCollapse";
        public const string Intro_ErrorExpand_StepsExpand = "Intro_ErrorExpand_StepsExpand";
        /// <summary>
        /// Static, so every GenerateFormat instance sees the same state, including the instance
        /// whose delegate a clicked button holds. Each AddIntro*Button method sets it, and the two
        /// Collapse*_Click handlers read it to choose the next layout. It starts empty, and in that
        /// state a collapse click redraws nothing.
        /// </summary>
        public static string IntroImageState = String.Empty;

        /// <summary>
        /// OLE colour used for date-cell backgrounds. ToOle packs the colour as R + G*256 +
        /// B*65536, so 250, 192, 144 becomes 250 + 49152 + 9437184 = 9486586. FormatPrimaryRange
        /// assigns this value to Interior.Color for date and datetime items.
        /// </summary>
        public static int DateCellBgColor = ColorTranslator.ToOle(Color.FromArgb(250, 192, 144));

        private static List<Microsoft.Vbe.Interop.Forms.Image> IntroButton;

        /// <summary>
        /// Taxonomy lookups go through this per-instance object: elements by href, labels and
        /// extended links. FormatLayout, FormatCell, WriteDateFormulaToLayout,
        /// WriteUnitScaleForLayout, FormatPrimaryRange and InsertSheetTitle all use it.
        /// </summary>
        TaxonomyLoader.TaxonomyManaging txm = new TaxonomyLoader.TaxonomyManaging();
        SheetDetails sht = null;
        /// <summary>
        /// Format and the other sheet-level entry points replace this with a fresh SheetEditorBL
        /// before each GetSheetDetails call.
        /// </summary>
        SheetEditorBL shtbl = null;

        /// <summary>
        /// Main Format function which formats the given worksheet
        /// </summary>
        /// <param name="ws">worksheet to format</param>
        /// <param name="vwLink">link used for switching the view</param>
        public void Format(Microsoft.Office.Interop.Excel.Worksheet ws, string vwLink)
        {
            List<String> ErrorList = null;
            // Unlocking comes first because every later step writes cell formats, validation or
            // values. The sheet is still unlocked when this method returns, including through the
            // early returns below.
            Startup.UnlockAllSheets(ws.Name);
            shtbl = new SheetEditorBL();

            SheetDetails sheetData;

            // Three guards skip a sheet: one listed as locked (the name is compared upper-cased),
            // one that IsiFileSheet rejects, and the configured startup sheet. The unlock above
            // has already run by the time any of these returns.
            if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper())) { return; }
            if (SheetEditorBL.IsiFileSheet(ws.Name) == false) { return; }
            if (CommonData._PROJECTCONFIG.StartupSheet == ws.Name) { return; }

            // The sheet details hold the layouts and the extended link role. Inactive sheets stop
            // here.
            sheetData = shtbl.GetSheetDetails(ws.Name, true, true);
            if (!sheetData.IsActive) return;

            ErrorList = new List<string>();
            // The sheet is selected and its extended link is published in CommonData.ExtLinkName
            // before any layout is formatted, so the shared value belongs to this sheet while its
            // layouts are processed.
            ws.Select(System.Type.Missing);
            CommonData.ExtLinkName = sheetData.ExtendedLink;

            // Each layout is formatted on its own. WriteDateFormulaToAllSheets and
            // WriteUnitScaleForSheets then reload the sheet details and pass over every layout
            // again, so they work on cells FormatLayout has already typed. HideExtraLytRows reuses
            // the details loaded here and hides the padding rows last.
            for (int i = 0; i < sheetData.Layouts.Count; i++)
            {
                FormatLayout(ws, sheetData.Layouts[i], sheetData.ExtendedLink);
            }

            WriteDateFormulaToAllSheets(ws);
            WriteUnitScaleForSheets(ws);
            HideExtraLytRows(ws, sheetData, vwLink);
        }

        /// <summary>
        /// Format the individual layouts.
        /// </summary>
        /// <param name="ws">worsheet object on which to apply the format</param>
        /// <param name="lyt">Layout object that contains the corners co-ordinates</param>
        public void FormatLayout(Microsoft.Office.Interop.Excel.Worksheet ws, LayoutDetails lyt, string extendedLink)
        {
            string layoutAbsPrHref = lyt.LayoutAbsPrHref;
            string leftPrimaryCol = lyt.GetLeftPrimaryCol();
            string leftDomainCol = lyt.GetLeftDomainCol();

            int topPrimaryRow = lyt.GetTopPrimaryRow();
            int topDomainRow = lyt.GetTopDomainRow();

            // First pass over the placeholders applies styling that does not depend on element
            // types. Placeholder ranges are built by joining a column letter and a row number, so
            // StartCol "E" with StartRow 12 gives "E12". Extended and dynamic domain placeholders
            // get a black font.
            foreach (Placeholder p in lyt.Placeholders)
            {
                if (p.PlaceholderId == "#EXTDOM#" || p.PlaceholderId == "#DYNDOM#")
                    ws.Range[p.StartCol + p.StartRow, p.EndCol + p.EndRow].Font.ColorIndex = ExcelColor2003.Black;

                // For primary-element labels, a label that starts with '*' has only its first
                // character coloured red, through get_Characters(1, 1); the rest of the text is
                // unchanged. Vertical labels are scanned down the table's rows in the
                // placeholder's column, and horizontal labels across the table's columns in the
                // placeholder's row.
                if (p.PlaceholderId == "#PRIM#")
                {
                    bool isVertical = lyt.IsPlaceholderVertical(p);
                    if (isVertical)
                    {
                        for (int rowNo = lyt.TablePlaceholder.StartRow; rowNo <= lyt.TablePlaceholder.EndRow; rowNo++)
                        {
                            // Empty cells go through ToNullString, and the null check below skips
                            // them.
                            string range1 = ((Worksheet)ws).get_Range(p.StartCol + rowNo, System.Type.Missing).Value2.ToNullString();

                            if (range1 != null)
                            {
                                if (range1.StartsWith("*")==true)
                                {
                                   ws.Range[p.StartCol + rowNo].get_Characters(1, 1).Font.ColorIndex = ExcelColor2003.Red; // 'red
                                }
                            }
                        }
                    }
                    else
                    {
                        // The loop steps through the table's columns as integers, using Asc for
                        // the first and last column and Chr to turn each integer back into the
                        // column text of an address.
                        for (int colAsc = lyt.TablePlaceholder.StartCol.Asc(); colAsc <= lyt.TablePlaceholder.EndCol.Asc(); colAsc++)
                        {
                            string range1 = ((Worksheet)ws).get_Range(colAsc.Chr() + p.StartRow, System.Type.Missing).Value2.ToNullString();

                            if (range1 != null)
                            {
                                if (range1.StartsWith("*") == true)
                                {
                                    ws.Range[colAsc.Chr() + p.StartRow].get_Characters(1, 1).Font.ColorIndex = ExcelColor2003.Red; // 'red
                                }
                            }
                        }
                    }
                }

                // Serial cells are centred and set to the text format "@", so Excel stores what is
                // typed as text rather than converting it to a number. User-label placeholders get
                // the same text format without the centring.
                if (p.PlaceholderId == "#SERIAL#")
                {
                    ws.Range[p.StartCol + p.StartRow, p.EndCol + p.EndRow].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                    ws.Range[p.StartCol + p.StartRow, p.EndCol + p.EndRow].NumberFormat = "@";
                }
                else if (p.PlaceholderId == "#PRMUSRLBL#" || p.PlaceholderId == "#DIMUSRLBL#")
                {
                    ws.Range[p.StartCol + p.StartRow, p.EndCol + p.EndRow].NumberFormat = "@";
                }

            }

            // white color variables
            WhiteLayoutMetaInfo(ws, lyt);

            // Second pass: every cell in the start date, end date, global start date and global
            // end date placeholders has its comments cleared and then gets a date-format comment
            // from CommentData.AddDateFormatComment. Clearing first means that formatting again
            // replaces a cell's earlier comment instead of keeping it.
            foreach (Placeholder p in lyt.Placeholders)
            {
                if (p.PlaceholderId == "#STDT#" || p.PlaceholderId == "#ENDT#" || p.PlaceholderId == "#GLSTDT#" || p.PlaceholderId == "#GLENDT#")
                {
                    for (int row = p.StartRow; row <= p.EndRow; row++)
                    {
                        for (int colAsc = p.StartCol.Asc(); colAsc <= p.EndCol.Asc(); colAsc++)
                        {
                            Microsoft.Office.Interop.Excel.Range range = ((Worksheet)ws).get_Range(colAsc.Chr() + row, System.Type.Missing);
                            range.ClearComments();
                            CommentData.AddDateFormatComment(ref range); // in CommentData.cs
                        }
                    }
                }
            }

            // format primary elements
            Placeholder primary = lyt.GetPrecedencePlaceholder("#PRIM#");
            // Tuple layouts take each column's element from the tuple relation row, not from the
            // primary placeholder. The href is the text after the last ':' of that cell, so
            // "a:b:c" yields "c". Columns whose href the taxonomy does not know are skipped.
            if (lyt.isTupleLayout() == true)
            {
                int tupleStartColAsc = lyt.TablePlaceholder.StartCol.Asc();
                int tupleEndColAsc = lyt.TablePlaceholder.EndCol.Asc();

                for(int tupleColAsc=tupleStartColAsc; tupleColAsc <=tupleEndColAsc; tupleColAsc++)
                {
                    string relationshipElement = ((Worksheet)ws).get_Range(tupleColAsc.Chr() + lyt.GetTupleRelationRow(), System.Type.Missing).Value2.ToNullString();

                    string relationshipHref = Regex.Split(relationshipElement , ":").Last();

                    XsdElement primaryEle = txm.GetElementDetailByHref(relationshipHref);

                    if(primaryEle != null)
                    {
                            // A type that IsKnownXbrlType does not recognise is treated as a
                            // qualified custom type. The text after the last ':' is the type name,
                            // and the earlier pieces are joined again with ':' as the namespace,
                            // so "p:q:r" gives the name "r" and the namespace "p:q".
                            // GetSimpleRestrictionForType receives dataType by ref, so
                            // FormatPrimaryRange later matches against whatever value that call
                            // leaves in it.
                            string dataType = primaryEle.Type;
                            SimpleRestriction sr = null;

                            if (dataType != null)
                            {
                                if (!XbrlType.IsKnownXbrlType(dataType))
                                {
                                    string[] arr = dataType.Split(':');
                                    string typeName = arr[arr.Length - 1];
                                    string uri = string.Empty;

                                    for (int i = 0; i < arr.Length - 1; i++)
                                    {
                                        if (i == 0)
                                            uri = arr[i];
                                        else
                                            uri = uri + ":" + arr[i];
                                    }

                                    sr = XbrlType.GetSimpleRestrictionForType(typeName, uri, ref dataType);
                                }
                            
                            }

                            // Only the cell on the table's first row in this column is formatted,
                            // and its column is widened to 60 before FormatPrimaryRange runs.
                            // Tuple cells are passed as not abstract and not vertical.
                            Microsoft.Office.Interop.Excel.Range primRange = ws.Range[tupleColAsc.Chr() + lyt.TablePlaceholder.StartRow];
                            primRange.ColumnWidth = 60;
                            this.FormatPrimaryRange(relationshipHref, dataType, false, sr, ref primRange, false,extendedLink);
                    
                    }
                }
            }
            else
            {
                // Non-tuple layouts: the two user-label placeholders are looked up once. The
                // primary placeholder's orientation then decides whether elements are read per row
                // (vertical) or per column (horizontal).
                Placeholder prmUsrLbl = lyt.GetPrecedencePlaceholder("#PRMUSRLBL#");
                Placeholder dimUsrLbl = lyt.GetPrecedencePlaceholder("#DIMUSRLBL#");
                bool isVertical = lyt.IsPlaceholderVertical(primary);
                if (isVertical)
                {
                    for (int rowNo = lyt.TablePlaceholder.StartRow; rowNo <= lyt.TablePlaceholder.EndRow; rowNo++)
                    {
                       // Hidden rows are skipped, so their cells keep whatever formatting they had
                       // before.
                       if( Convert.ToBoolean(ws.Range[lyt.TablePlaceholder.StartCol + rowNo].EntireRow.Hidden) == true)
                        {
                            continue;
                        }

                        Microsoft.Office.Interop.Excel.Range range = ws.Range[lyt.TablePlaceholder.StartCol + rowNo, lyt.TablePlaceholder.StartCol + rowNo];

                        // The element for the row is resolved from the table's first column. A
                        // null result leaves the row unformatted.
                        braroMex.braroMexCore.Classes.PrimaryElement prim = GetPlaceholderValue.GetPrimaryElementForCell(lyt.TablePlaceholder.StartCol, rowNo, ref ws, ref lyt, primary);

                        if (prim == null)
                        {
                            continue;
                        }
                        string href = prim.ElHref;
                        string dataType = string.Empty;
                        bool isAbs = false;


                        // Type and abstractness come from the taxonomy when it knows the href.
                        // Otherwise the element is looked up among the user-created elements
                        // through NewElementRep, and any ElType other than "PrimaryElement" is
                        // treated as abstract. The href is expected to exist in one of these two
                        // sources.
                        XsdElement ele = txm.GetElementDetailByHref(prim.ElHref);

                        if (ele != null)
                        {
                            dataType = ele.Type;
                            isAbs = ele.IsAbstract;
                        }
                        else
                        {
                            braroMex.braroMexCore.Classes.NewElementRep rp = new braroMex.braroMexCore.Classes.NewElementRep();
                            braroMex.braroMexCore.Classes.NewElement newEle = rp.GetNewElementDetailsByHref(href);

                            dataType = newEle.DataType;
                            if (newEle.ElType != "PrimaryElement")
                            {
                                isAbs = true;
                            }
                        }

                        SimpleRestriction sr = null;

                        // Same custom-type expansion as in the tuple branch. When dataType is
                        // null, no restriction is looked up and sr stays null.
                        if (dataType != null)
                        {
                            if (!XbrlType.IsKnownXbrlType(dataType))
                            {
                                string[] arr = dataType.Split(':');
                                string typeName = arr[arr.Length - 1];
                                string uri = string.Empty;

                                for (int i = 0; i < arr.Length - 1; i++)
                                {
                                    if (i == 0)
                                        uri = arr[i];
                                    else
                                        uri = uri + ":" + arr[i];
                                }

                                sr = XbrlType.GetSimpleRestrictionForType(typeName, uri, ref dataType);
                            }
                        }
                        Microsoft.Office.Interop.Excel.Range r = null;

                        // For abstract rows the range runs from the layout's first column, which
                        // includes the label columns, to the table's last column, so the whole
                        // heading row is styled. For other rows the range covers only the table's
                        // data cells.
                        if (isAbs)
                        {
                            r = ws.Range[lyt.StartCol + rowNo, lyt.TablePlaceholder.EndCol + rowNo];
                        }
                        else
                        {
                            r = ws.Range[lyt.TablePlaceholder.StartCol + rowNo, lyt.TablePlaceholder.EndCol + rowNo];
                        }

                        FormatPrimaryRange(href, dataType, isAbs, sr, ref r, isVertical, extendedLink);

                        // FormatPrimaryRange has already made the abstract row white and locked.
                        // These lines then give the data cells a 25% grey pattern and the whole
                        // row a Gray25 fill, which replaces that white interior. The order
                        // matters: calling FormatPrimaryRange after these lines would bring the
                        // white back.
                        if (isAbs)
                        {
                            r = ws.Range[lyt.TablePlaceholder.StartCol + rowNo, lyt.TablePlaceholder.EndCol + rowNo];
                            r.Interior.Pattern = XlPattern.xlPatternGray25;

                            r = ws.Range[lyt.StartCol + rowNo, lyt.TablePlaceholder.EndCol + rowNo];
                            r.Interior.ColorIndex = ExcelColor2003.Gray25;


                        }


                        // The user-label cell in this row is locked for abstract elements and
                        // unlocked for others, so once the sheet is protected, labels can be typed
                        // only on fact rows. The whole label placeholder is centred at the same
                        // time.
                        if (prmUsrLbl != null)
                        {
                            if (isAbs)
                                ws.Range[prmUsrLbl.StartCol + rowNo, prmUsrLbl.StartCol + rowNo].Locked = true;
                            else
                                ws.Range[prmUsrLbl.StartCol + rowNo, prmUsrLbl.StartCol + rowNo].Locked = false;

                            ws.Range[prmUsrLbl.StartCol + prmUsrLbl.StartRow, prmUsrLbl.EndCol + prmUsrLbl.EndRow].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                        }

                        if (dimUsrLbl != null)
                        {
                            if (isAbs)
                                ws.Range[dimUsrLbl.StartCol + rowNo, dimUsrLbl.StartCol + rowNo].Locked = true;
                            else
                                ws.Range[dimUsrLbl.StartCol + rowNo, dimUsrLbl.StartCol + rowNo].Locked = false;
                            ws.Range[dimUsrLbl.StartCol + dimUsrLbl.StartRow, dimUsrLbl.EndCol + dimUsrLbl.EndRow].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                        }
                    }
                }
                else
                {
                    // Horizontal primaries: each visible column holds one element, read from the
                    // table's first row, and the column's cells from StartRow to EndRow are
                    // formatted for that element's type. Hidden columns are skipped.
                    for (int colAsc = lyt.TablePlaceholder.StartCol.Asc(); colAsc <= lyt.TablePlaceholder.EndCol.Asc(); colAsc++)
                    {
                        if (Convert.ToBoolean(ws.Range[(colAsc.Chr()) + lyt.TablePlaceholder.StartRow].EntireColumn.Hidden) == true)
                        {
                            continue;
                        }

                        Microsoft.Office.Interop.Excel.Range range = ws.Range[(colAsc.Chr()) + lyt.TablePlaceholder.StartRow, (colAsc.Chr()) + lyt.TablePlaceholder.StartRow];

                        braroMex.braroMexCore.Classes.PrimaryElement prim = GetPlaceholderValue.GetPrimaryElementForCell(colAsc.Chr(), lyt.TablePlaceholder.StartRow, ref ws, ref lyt, primary);

                        if (prim == null)
                        {
                            continue;
                        }

                        string href = prim.ElHref;
                        string dataType = string.Empty;
                        bool isAbs = false;

                        XsdElement ele = txm.GetElementDetailByHref(prim.ElHref);

                        if (ele != null)
                        {
                            dataType = ele.Type;
                            isAbs = ele.IsAbstract;
                        }
                        else
                        {
                            braroMex.braroMexCore.Classes.NewElementRep rp = new braroMex.braroMexCore.Classes.NewElementRep();
                            braroMex.braroMexCore.Classes.NewElement newEle = rp.GetNewElementDetailsByHref(href);

                            dataType = newEle.DataType;
                            if (newEle.ElType != "PrimaryElement")
                            {
                                isAbs = true;
                            }
                        }

                        SimpleRestriction sr = null;

                        if (dataType != null)
                        {
                            if (!XbrlType.IsKnownXbrlType(dataType))
                            {
                                string[] arr = dataType.Split(':');
                                string typeName = arr[arr.Length - 1];
                                string uri = string.Empty;

                                for (int i = 0; i < arr.Length - 1; i++)
                                {
                                    if (i == 0)
                                        uri = arr[i];
                                    else
                                        uri = uri + ":" + arr[i];
                                }

                                sr = XbrlType.GetSimpleRestrictionForType(typeName, uri, ref dataType);
                            }
                        }
                        // The range is widened here to the full column of table cells, replacing
                        // the single-cell range built before the element lookup.
                        range = ws.Range[(colAsc.Chr()) + lyt.TablePlaceholder.StartRow, (colAsc.Chr()) + lyt.TablePlaceholder.EndRow];
                        FormatPrimaryRange(href, dataType, isAbs, sr, ref range, isVertical, extendedLink);

                        // The first placeholder with id #PRIM# gives the header row. After each
                        // column is formatted, that row is painted pale blue across the
                        // placeholder's full width. This lookup expects such a placeholder to
                        // exist.
                        Placeholder primPlaceholder = null;
                        foreach (Placeholder domp in lyt.Placeholders)
                        {
                            if (domp.PlaceholderId == "#PRIM#")
                            {
                                primPlaceholder = domp;
                                break;
                            }
                        }
                        range = ws.Range[primPlaceholder.StartCol + primPlaceholder.StartRow, primPlaceholder.EndCol + primPlaceholder.StartRow];
                        range.Interior.ColorIndex = ExcelColor2003.PaleBlue;

                        // In horizontal layouts, the user-label cell that gets locked or unlocked
                        // is the one in this column on the label placeholder's first row.
                        if (prmUsrLbl != null)
                        {
                            if (isAbs)
                                ws.Range[colAsc.Chr() + prmUsrLbl.StartRow, System.Type.Missing].Locked = true;
                            else
                                ws.Range[colAsc.Chr() + prmUsrLbl.StartRow, System.Type.Missing].Locked = false;

                            ws.Range[prmUsrLbl.StartCol + prmUsrLbl.StartRow, prmUsrLbl.EndCol + prmUsrLbl.EndRow].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                        }

                        if (dimUsrLbl != null)
                        {
                            if (isAbs)
                                ws.Range[colAsc.Chr() + dimUsrLbl.StartRow, System.Type.Missing].Locked = true;
                            else
                                ws.Range[colAsc.Chr() + dimUsrLbl.StartRow, System.Type.Missing].Locked = false;
                            ws.Range[dimUsrLbl.StartCol + dimUsrLbl.StartRow, dimUsrLbl.EndCol + dimUsrLbl.EndRow].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes layout metadata invisible by giving it a white font. The four ranges are: the
        /// columns from the actual start column to the reference column; the rows from the actual
        /// start row to the reference row; the rows below EndRow; and the columns to the right of
        /// EndCol. Each is bounded by the actual start and end coordinates. ShrinkToFit is turned
        /// off on each range so the text keeps its normal size.
        /// </summary>
        public void WhiteLayoutMetaInfo(Microsoft.Office.Interop.Excel.Worksheet ws, LayoutDetails lyt)
        {
            // white color variables
            Microsoft.Office.Interop.Excel.Range white = ws.Range[lyt.GetActualStartCol() + lyt.GetActualStartRow(), lyt.GetReferenceCol() + lyt.GetActualEndRow()];
            white.Font.ColorIndex = ExcelColor2003.White;
            white.ShrinkToFit = false;

            white = ws.Range[lyt.GetActualStartCol() + lyt.GetActualStartRow(), lyt.GetActualEndCol() + lyt.GetReferenceRow()];
            white.Font.ColorIndex = ExcelColor2003.White;
            white.ShrinkToFit = false;

            white = ws.Range[lyt.GetActualStartCol() + (lyt.EndRow + 1), lyt.GetActualEndCol() + lyt.GetActualEndRow()];
            white.Font.ColorIndex = ExcelColor2003.White;
            white.ShrinkToFit = false;

            white = ws.Range[(lyt.EndCol.Asc() + 1).Chr() + lyt.GetActualStartRow(), lyt.GetActualEndCol() + lyt.GetActualEndRow()];
            white.Font.ColorIndex = ExcelColor2003.White;
            white.ShrinkToFit = false;
        }

        /// <summary>
        /// To format a single cell according to the primary element of its layout
        /// </summary>
        /// <param name="col">Cell column</param>
        /// <param name="row">Cell row</param>
        /// <param name="ws">Worksheet object</param>
        public void FormatCell(string col, int row, Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            // Formats one cell. It finds the layout that contains the cell, resolves the cell's
            // primary element through the table placeholder, and applies FormatPrimaryRange to
            // that single cell. It returns without change when the sheet has no layouts, no layout
            // contains the cell, the layout has no table placeholder, the row is hidden, or no
            // element resolves.
            string cellCol = col;
            LayoutEditorBL lytEB = new LayoutEditorBL();
            List<LayoutDetails> layouts = lytEB.GetLayoutDetailsFromSheet(ws.Name, true);
            if (layouts == null || layouts.Count == 0)
                return;

            LayoutDetails currLyt = lytEB.GetLayoutForCell(cellCol, row, ref layouts);
            if (currLyt == null)
                return;

            Placeholder domPlaceholder = currLyt.TablePlaceholder;

            if (domPlaceholder == null)
                return;

            // The second Range argument is null, so the range is the one cell. The Hidden flag of
            // its whole row decides whether formatting stops here.
            Microsoft.Office.Interop.Excel.Range range = ws.Range[cellCol + row, null];
            if (System.Convert.ToBoolean(range.EntireRow.Hidden) == true)
            {
                return;
            }

            // Orientation is taken from the table placeholder here, whereas FormatLayout asks the
            // primary placeholder. The table placeholder is also what GetPrimaryElementForCell
            // receives as its primary.
            bool isVertical = currLyt.IsPlaceholderVertical(domPlaceholder);

            PrimaryElement prim = GetPlaceholderValue.GetPrimaryElementForCell(cellCol, row, ref ws, ref currLyt, domPlaceholder);

            if (prim == null)
            {
                return;
            }

            string href = prim.ElHref;
            string dataType = string.Empty;
            bool isAbs = false;

            XsdElement ele = txm.GetElementDetailByHref(prim.ElHref);

            if (ele != null)
            {
                dataType = ele.Type;
                isAbs = ele.IsAbstract;
            }
            else
            {
                braroMex.braroMexCore.Classes.NewElementRep rp = new braroMex.braroMexCore.Classes.NewElementRep();
                braroMex.braroMexCore.Classes.NewElement newEle = rp.GetNewElementDetailsByHref(href);

                dataType = newEle.DataType;
                if (newEle.ElType != "PrimaryElement")
                {
                    isAbs = true;
                }
            }

            SimpleRestriction sr = null;

            // Same custom-type expansion as in FormatLayout, with the null check and the
            // known-type check merged into one condition.
            if (dataType != null && !XbrlType.IsKnownXbrlType(dataType))
            {
                string[] arr = dataType.Split(':');
                string typeName = arr[arr.Length - 1];
                string uri = string.Empty;

                for (int i = 0; i < arr.Length - 1; i++)
                {
                    if (i == 0)
                        uri = arr[i];
                    else
                        uri = uri + ":" + arr[i];
                }

                sr = XbrlType.GetSimpleRestrictionForType(typeName, uri, ref dataType);
            }
            FormatPrimaryRange(href, dataType, isAbs, sr, ref range, isVertical, string.Empty);
        }

        /// <summary>
        /// To format and validate a range according to the element's data type
        /// </summary>
        /// <param name="prHref">Href details</param>
        /// <param name="dataType">datatype of the xsdElement</param>
        /// <param name="isAbs">is "Abstract" true or false</param>
        /// <param name="sr">simple restriction of the data type</param>
        /// <param name="oRng">Range Object</param>
        /// <param name="isVertical">Whether titles are stacked vertically</param>
        /// <param name="extLinkName">extended link name</param>
        private void FormatPrimaryRange(string prHref, string dataType, bool isAbs, SimpleRestriction sr, ref Microsoft.Office.Interop.Excel.Range oRng, bool isVertical, string extLinkName)
        {
            // Existing validation is removed first because Range.Validation.Add raises an error
            // when the range already has a rule. Each branch below then adds its own rule.
            oRng.Validation.Delete();
            
            // Abstract elements become locked, white and dot-bordered, with no validation.
            // Everything below applies to fact cells, which all get dotted borders first.
            if (isAbs)
            {
                oRng.Locked = true;
                oRng.Interior.ColorIndex = ExcelColor2003.White;
                oRng.Borders.LineStyle = XlLineStyle.xlDot;
            }
            else
            {
                oRng.Borders.LineStyle = XlLineStyle.xlDot;
                // The length facets default to 0, which the text branch reads as "not set". They
                // are filled from the restriction only when it has no enumeration.
                int lenghtVal = 0, minLenghtVal = 0, maxLenghtal = 0;

                if (sr != null)
                {
                    // An enumerated restriction takes priority over the data type. The cells
                    // become an unlocked, light-yellow hatched drop-down whose list source is the
                    // values joined with commas, so values A, B and C give the source "A,B,C".
                    // Because of the early return, enumerated types get no date, numeric or length
                    // handling.
                    if (sr.Enumerations != null && sr.Enumerations.Count>0)
                    {
                        oRng.Locked = false;
                        oRng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                        oRng.Interior.ColorIndex = ExcelColor2003.LightYellow;
                        oRng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                        oRng.Interior.PatternColorIndex = ExcelColor2003.Gray25;

                        oRng.NumberFormat = NumberFormat.General;
                        oRng.WrapText = true;

                        string regExColl = String.Join(",", sr.Enumerations.ToArray());

                        oRng.Validation.Add(XlDVType.xlValidateList, XlDVAlertStyle.xlValidAlertStop, Type.Missing, regExColl);

                        oRng.Validation.IgnoreBlank = true;
                        oRng.Validation.InCellDropdown = true;

                        oRng.Validation.ErrorTitle = "Input Error";

                        // The note about the 'Help' button is added only when the host reports a
                        // version other than 11.0. The same version test is repeated in every
                        // error message below.
                        if (CommonData._WORKBOOK.Application.Version != "11.0")
                        {
                            oRng.Validation.ErrorMessage = "Please enter a valid value from dropdown" + Environment.NewLine + "Note: 'Help' button links to 'Excel Help'";
                        }

                        else
                        {
                            oRng.Validation.ErrorMessage = "Please enter a valid value from dropdown";
                        }


                        oRng.Validation.ShowError = true;
                        return;
                    }
                    // Each length facet is read only if the restriction sets it, and is cast to
                    // int. These values are used only in the text branch further down.
                    if (sr.Length != null)
                    {
                        lenghtVal = (int)sr.Length;
                    }
                    if (sr.MinLength != null)
                    {
                        minLenghtVal = (int)sr.MinLength;
                    }
                    if (sr.MaxLength != null)
                    {
                        maxLenghtal = (int)sr.MaxLength;
                    }
                }

                // A type that matches none of the branches below keeps only the dotted border,
                // plus whatever locking, fill and format the range already had.
                if (dataType == "http://www.xbrl.org/2003/instance:dateItemType" || dataType == "http://www.xbrl.org/2003/instance:datetimeItemType")
                {
                    // Date and datetime items become left-aligned, wrapped text cells with the
                    // DateCellBgColor background. They are locked, so users cannot type into them
                    // once the sheet is protected. WriteDateFormulaToLayout later removes their
                    // validation and sets them to text again.
                    oRng.Locked = true;
                    oRng.NumberFormat = "@";
                    oRng.WrapText = true;
                    oRng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    oRng.Font.Bold = false;

                    oRng.Interior.Color = braroMex.braroMexCore.Classes.GenerateFormat.DateCellBgColor;
                    oRng.Interior.Pattern = XlPattern.xlPatternSolid;
                }
                else if (dataType == "http://www.xbrl.org/2003/instance:decimalItemType" || dataType == "http://www.xbrl.org/2003/instance:monetaryItemType" ||
                    dataType == "http://www.xbrl.org/dtr/type/numeric:percentItemType" || dataType == "http://www.xbrl.org/dtr/type/numeric:perShareItemType" ||
                    dataType == "http://www.xbrl.org/2003/instance:pureItemType" || dataType == "http://www.xbrl.org/2003/instance:sharesItemType" || 
                    dataType == "http://www.xbrl.org/2003/instance:positiveIntegerItemType" || dataType == "http://www.xbrl.org/2003/instance:nonNegativeIntegerItemType")
                {
                    // Numeric items are unlocked, right-aligned and white. The number format
                    // follows the type. Percent gives "0.00%". Monetary, positive integer,
                    // non-negative integer, decimal, pure and shares give "#,##0". Per-share, the
                    // remaining type in this group, gets "#,##0.00".
                    oRng.Locked = false;

                    if (dataType == "http://www.xbrl.org/dtr/type/numeric:percentItemType")
                    {
                        oRng.NumberFormat = "0.00%";
                    }
                    else if (dataType == "http://www.xbrl.org/2003/instance:monetaryItemType" || dataType == "http://www.xbrl.org/2003/instance:positiveIntegerItemType" || dataType == "http://www.xbrl.org/2003/instance:nonNegativeIntegerItemType")
                    {
                        oRng.NumberFormat = "#,##0";
                    }
                    else if (dataType == "http://www.xbrl.org/2003/instance:decimalItemType" || dataType == "http://www.xbrl.org/2003/instance:pureItemType" || dataType == "http://www.xbrl.org/2003/instance:sharesItemType")
                    {
                        oRng.NumberFormat = "#,##0";
                    }
                    else
                    {
                        oRng.NumberFormat = "#,##0.00";
                    }

                    oRng.Font.Bold = false;
                    oRng.HorizontalAlignment = XlHAlign.xlHAlignRight;

                    oRng.Interior.Pattern = XlPattern.xlPatternSolid;
                    oRng.Interior.ColorIndex = ExcelColor2003.White;

                    // Validation is a decimal range from NumericMinValue to NumericMaxValue. It is
                    // narrowed to whole numbers from 1 for positive integers, and to whole numbers
                    // from 0 for non-negative integers. G17 writes enough digits that each bound
                    // keeps its value when Excel reads the text back.
                    double min = NumericMinValue;
                    XlDVType minMaxValidate = XlDVType.xlValidateDecimal;
                    if (dataType == "http://www.xbrl.org/2003/instance:positiveIntegerItemType")
                    {
                        min = NumericOne;
                        minMaxValidate = XlDVType.xlValidateWholeNumber;
                    }
                    else if (dataType == "http://www.xbrl.org/2003/instance:nonNegativeIntegerItemType")
                    {
                        minMaxValidate = XlDVType.xlValidateWholeNumber;
                        min = NumericZero;
                    }

                    oRng.Validation.Add(minMaxValidate, XlDVAlertStyle.xlValidAlertStop,
                    XlFormatConditionOperator.xlBetween, min.ToString("G17"), NumericMaxValue.ToString("G17"));

                    // The error title and message come from the message resources, chosen by type:
                    // one for positive integers, one for non-negative integers, and a shared one
                    // for the other numeric types.
                    if (dataType == "http://www.xbrl.org/2003/instance:positiveIntegerItemType")
                    {
                        oRng.Validation.ErrorTitle = MsgBox.GetCaptionText(MessageResource.BP02_02_EM03);

                        if (CommonData._WORKBOOK.Application.Version == "11.0")
                            oRng.Validation.ErrorMessage = MsgBox.GetErrorCodeAndMessage(MessageResource.BP02_02_EM03) + Environment.NewLine;
                        else
                            oRng.Validation.ErrorMessage = MsgBox.GetErrorCodeAndMessage(MessageResource.BP02_02_EM03) + Environment.NewLine +
                                                            "Note: 'Help' button links to 'Excel Help'";

                    }
                    else if (dataType == "http://www.xbrl.org/2003/instance:nonNegativeIntegerItemType")
                    {
                        oRng.Validation.ErrorTitle = MsgBox.GetCaptionText(MessageResource.BP02_02_EM04);
                        if (CommonData._WORKBOOK.Application.Version == "11.0")
                            oRng.Validation.ErrorMessage = MsgBox.GetErrorCodeAndMessage(MessageResource.BP02_02_EM04) + Environment.NewLine;
                        else
                            oRng.Validation.ErrorMessage = MsgBox.GetErrorCodeAndMessage(MessageResource.BP02_02_EM04) + Environment.NewLine +
                                                            "Note: 'Help' button links to 'Excel Help'";
                    }
                    else
                    {
                        oRng.Validation.ErrorTitle = MsgBox.GetCaptionText(MessageResource.BP02_02_EM02);

                        if (CommonData._WORKBOOK.Application.Version == "11.0")
                            oRng.Validation.ErrorMessage = MsgBox.GetErrorCodeAndMessage(MessageResource.BP02_02_EM02) + Environment.NewLine;
                        else
                            oRng.Validation.ErrorMessage = MsgBox.GetErrorCodeAndMessage(MessageResource.BP02_02_EM02) + Environment.NewLine +
                                                        "Note: 'Help' button links to 'Excel Help'";
                    }

                    oRng.Validation.IgnoreBlank = true;
                    oRng.Validation.InCellDropdown = true;
                    oRng.Validation.ShowError = true;
                }
                else if (dataType == "http://www.xbrl.org/2003/instance:gYearItemType") // new type added for gYear
                {
                    // Year items accept a value between 1900 and 2050. xlBetween includes both
                    // ends, so 1900 and 2050 pass while 1899 and 2051 are rejected. The error
                    // message includes the element's standard-role label from the taxonomy.
                    oRng.Locked = false;
                    oRng.Font.Bold = false;
                    oRng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    oRng.Interior.Pattern = XlPattern.xlPatternSolid;
                    oRng.Interior.ColorIndex = ExcelColor2003.White;
                    oRng.Validation.Add(XlDVType.xlValidateDecimal, XlDVAlertStyle.xlValidAlertStop, 
                        XlFormatConditionOperator.xlBetween, "1900", "2050");

                    oRng.Validation.IgnoreBlank = true;
                    oRng.Validation.InCellDropdown = true;
                    oRng.Validation.ErrorTitle = "Input Error";

                    if (CommonData._WORKBOOK.Application.Version != "11.0")
                        oRng.Validation.ErrorMessage = "Invalid year - " + txm.GetLabelValue(prHref, "http://www.xbrl.org/2003/role/label") + Environment.NewLine +
                                                       "Note: 'Help' button links to 'Excel Help'";
                    else
                        oRng.Validation.ErrorMessage = "Invalid year - " + txm.GetLabelValue(prHref, "http://www.xbrl.org/2003/role/label");

                    oRng.Validation.ShowError = true;
                }
                else if (dataType == "http://www.xbrl.org/2003/instance:stringItemType" || dataType == "http://www.xbrl.org/dtr/type/non-numeric:textBlockItemType" || 
                    dataType == "http://www.xbrl.org/dtr/type/non-numeric:xmlItemType" || dataType == "http://www.xbrl.org/dtr/type/non-numeric:xmlNodesItemType" || 
                    dataType == "http://www.xbrl.org/2003/instance:tokenItemType")
                {

                    // String-like items are first made unlocked, General-format, wrapped and
                    // left-aligned. The sub-cases below then decide the fill, the locking and any
                    // list validation.
                    oRng.Locked = false;
                    oRng.NumberFormat = NumberFormat.General;
                    oRng.WrapText = true;
                    oRng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    oRng.Font.Bold = false;
                    // Text-block, XML and XML-nodes items show the caption "Add Text Block",
                    // centred both ways, and are locked, which overrides the unlock above.
                    if (dataType == "http://www.xbrl.org/dtr/type/non-numeric:textBlockItemType" || dataType == "http://www.xbrl.org/dtr/type/non-numeric:xmlItemType" || dataType == "http://www.xbrl.org/dtr/type/non-numeric:xmlNodesItemType")
                    {
                        oRng.Interior.ColorIndex = ExcelColor2003.White;
                        oRng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                        oRng.Interior.PatternColorIndex = ExcelColor2003.Gray25;
                        oRng.Value2 = "Add Text Block";
                        oRng.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                        oRng.VerticalAlignment = XlVAlign.xlVAlignCenter;
                        oRng.Locked = true;
                    }
                    else
                    {
                        // The part of the href after '#' decides whether a list applies. Elements
                        // in CommonData._COUNTRYELEMENT get list validation bound to the workbook
                        // name CountryList; elements in _CURRENCYELEMENT get NewCurrencyList. The
                        // href must contain '#', because Split('#')[1] is indexed directly. With
                        // InCellDropdown false, the list is still enforced but no drop-down arrow
                        // is shown.
                        if (CommonData._COUNTRYELEMENT.Contains(prHref.Split('#')[1]))
                        {
                            oRng.Locked = false;
                            oRng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                            oRng.Interior.ColorIndex = ExcelColor2003.LightYellow;
                            oRng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                            oRng.Interior.PatternColorIndex = ExcelColor2003.Gray25;

                            oRng.NumberFormat = NumberFormat.General;
                            oRng.WrapText = true;

                            oRng.Validation.Delete();
                            oRng.Validation.Add(XlDVType.xlValidateList, XlDVAlertStyle.xlValidAlertStop, XlFormatConditionOperator.xlBetween,
                            "=CountryList", Type.Missing);

                            oRng.Validation.IgnoreBlank = true;
                            oRng.Validation.InCellDropdown = false;

                            oRng.Validation.ErrorTitle = "Input Error";

                            if (CommonData._WORKBOOK.Application.Version != "11.0")
                            {
                                oRng.Validation.ErrorMessage = "Please enter a valid value" + Environment.NewLine + "Note: 'Help' button links to 'Excel Help'";
                            }

                            else
                            {
                                oRng.Validation.ErrorMessage = "Please enter a valid value";
                            }

                            oRng.Validation.ShowError = true;
                        }
                        else if(CommonData._CURRENCYELEMENT.Contains(prHref.Split('#')[1]))
                        {
                            oRng.Locked = false;
                            oRng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                            oRng.Interior.ColorIndex = ExcelColor2003.LightYellow;
                            oRng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                            oRng.Interior.PatternColorIndex = ExcelColor2003.Gray25;

                            oRng.NumberFormat = NumberFormat.General;
                            oRng.WrapText = true;

                            oRng.Validation.Delete();
                            oRng.Validation.Add(XlDVType.xlValidateList, XlDVAlertStyle.xlValidAlertStop, XlFormatConditionOperator.xlBetween,
                            "=NewCurrencyList", Type.Missing);

                            oRng.Validation.IgnoreBlank = true;
                            oRng.Validation.InCellDropdown = false;

                            oRng.Validation.ErrorTitle = "Input Error";

                            if (CommonData._WORKBOOK.Application.Version != "11.0")
                            {
                                oRng.Validation.ErrorMessage = "Please enter a valid value" + Environment.NewLine + "Note: 'Help' button links to 'Excel Help'";
                            }

                            else
                            {
                                oRng.Validation.ErrorMessage = "Please enter a valid value";
                            }

                            oRng.Validation.ShowError = true;
                            
                            // For currency cells the length facets are set to zero, so none of the
                            // text-length blocks below runs for these cells.
                            lenghtVal = 0;
                            minLenghtVal = 0;
                            maxLenghtal = 0;
                        }
                        else
                        {
                            // Plain text cells get a white fill with a light up-diagonal grey
                            // pattern.
                            oRng.Interior.ColorIndex = ExcelColor2003.White;
                            oRng.Interior.Pattern = XlPattern.xlPatternLightUp;
                            oRng.Interior.PatternColorIndex = ExcelColor2003.Gray25;
                        }
                    }

                    // Text-length rules. An exact Length adds an xlEqual rule. MinLength alone
                    // adds >=, MaxLength alone adds <=, and both together add xlBetween, so
                    // MinLength 2 with MaxLength 10 gives a rule of 2 to 10 characters. The Length
                    // test and the min/max chain are separate if statements.
                    if (lenghtVal != 0)
                    {
                        oRng.Validation.Add(XlDVType.xlValidateTextLength, XlDVAlertStyle.xlValidAlertStop, XlFormatConditionOperator.xlEqual, lenghtVal, 
                            System.Type.Missing);
                        oRng.Validation.IgnoreBlank = true;
                        oRng.Validation.InCellDropdown = true;

                        oRng.Validation.ErrorTitle = "Input Error";

                        if (CommonData._WORKBOOK.Application.Version != "11.0")
                        {
                            oRng.Validation.ErrorMessage = "Please enter value with length =" + lenghtVal + Environment.NewLine + "Note: 'Help' button links to 'Excel Help'";
                        }
                        else
                        {
                            oRng.Validation.ErrorMessage = "Please enter value with length =" + lenghtVal;
                        }

                        oRng.Validation.ShowError = true;
                    }

                    if (minLenghtVal != 0 && maxLenghtal == 0)
                    {
                        oRng.Validation.Add(XlDVType.xlValidateTextLength, XlDVAlertStyle.xlValidAlertStop,
                                XlFormatConditionOperator.xlGreaterEqual, minLenghtVal, System.Type.Missing);
                        oRng.Validation.IgnoreBlank = true;
                        oRng.Validation.InCellDropdown = true;
                        oRng.Validation.ErrorTitle = "Input Error";
                        if (CommonData._WORKBOOK.Application.Version != "11.0")
                        {
                            oRng.Validation.ErrorMessage = "Please enter value with minimum length =" + minLenghtVal + Environment.NewLine + "Note: 'Help' button links to 'Excel Help'";
                        }
                        else
                        {
                            oRng.Validation.ErrorMessage = "Please enter value with minimum length =" + minLenghtVal;
                        }

                        oRng.Validation.ShowError = true;
                    }
                    else if(minLenghtVal == 0 && maxLenghtal != 0)
                    {
                        oRng.Validation.Add(XlDVType.xlValidateTextLength, XlDVAlertStyle.xlValidAlertStop,
                                XlFormatConditionOperator.xlLessEqual, maxLenghtal, System.Type.Missing); 
                        oRng.Validation.IgnoreBlank = true;
                        oRng.Validation.InCellDropdown = true;
                        oRng.Validation.ErrorTitle = "Input Error";
                        if (CommonData._WORKBOOK.Application.Version != "11.0")
                        {
                            oRng.Validation.ErrorMessage = "Please enter value with maximum length =" + maxLenghtal + Environment.NewLine + "Note: 'Help' button links to 'Excel Help'";
                        }
                        else
                        {
                            oRng.Validation.ErrorMessage = "Please enter value with maximum length =" + maxLenghtal;
                        }
                        oRng.Validation.ShowError = true;
                    }    
                    else if ((minLenghtVal != 0 && maxLenghtal != 0))
                    {
                        oRng.Validation.Add(XlDVType.xlValidateTextLength, XlDVAlertStyle.xlValidAlertStop,
                            XlFormatConditionOperator.xlBetween, minLenghtVal, maxLenghtal); 
                        oRng.Validation.IgnoreBlank = true;
                        oRng.Validation.InCellDropdown = true;
                        oRng.Validation.ErrorTitle = "Input Error";
                        if (CommonData._WORKBOOK.Application.Version != "11.0")
                        {
                            oRng.Validation.ErrorMessage = "Please enter value with length between " + minLenghtVal + " and " + maxLenghtal + Environment.NewLine + "Note: 'Help' button links to 'Excel Help'";
                        }
                        else
                        {
                            oRng.Validation.ErrorMessage = "Please enter value with length between " + minLenghtVal + " and " + maxLenghtal;
                        }
                        
                        oRng.Validation.ShowError = true;
                    }
                }
                else if (dataType == "http://www.xbrl.org/2003/instance:booleanItemType")
                {
                    // Boolean items use the fixed drop-down list "TRUE,FALSE", styled with the
                    // same light-yellow hatching as enumerations.
                    oRng.Locked = false;

                    oRng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    oRng.Interior.ColorIndex = ExcelColor2003.LightYellow;
                    oRng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                    oRng.Interior.PatternColorIndex = ExcelColor2003.Gray25;

                    oRng.NumberFormat = NumberFormat.General;
                    oRng.WrapText = true;

                    string regExColl = "TRUE,FALSE";

                    oRng.Validation.Add(XlDVType.xlValidateList, XlDVAlertStyle.xlValidAlertStop, Type.Missing, regExColl);

                    oRng.Validation.IgnoreBlank = true;
                    oRng.Validation.InCellDropdown = true;

                    oRng.Validation.ErrorTitle = "Input Error";

                    if (CommonData._WORKBOOK.Application.Version != "11.0")
                    {
                        oRng.Validation.ErrorMessage = "Please enter a valid value from the dropdown list." + Environment.NewLine + "Note: 'Help' button links to 'Excel Help'";
                    }

                    else
                    {
                        oRng.Validation.ErrorMessage = "Please enter a valid value from the dropdown list.";
                    }

                    oRng.Validation.ShowError = true;
                }
            }
        }

        /// <summary>
        /// Applies the same sheet guards as Format, reloads the sheet details, and runs
        /// WriteDateFormulaToLayout on every layout with the sheet's extended link.
        /// </summary>
        public void WriteDateFormulaToAllSheets(Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper())) { return; }
            if (SheetEditorBL.IsiFileSheet(ws.Name) == false) { return; }

            shtbl = new SheetEditorBL();
            SheetDetails sheetData = shtbl.GetSheetDetails(ws.Name, true, true);
            if (!sheetData.IsActive) return;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet) { return; }

            foreach (LayoutDetails lyt in sheetData.Layouts)
            {
                WriteDateFormulaToLayout(ws, lyt, sheetData.ExtendedLink);
            }
        }

        /// <summary>
        /// Does two jobs. Cells under date-typed primary elements are reset to plain text with no
        /// validation, and the date placeholders are turned into formulas. Tuple layouts are
        /// skipped entirely, including their date placeholders.
        /// </summary>
        public void WriteDateFormulaToLayout(Microsoft.Office.Interop.Excel.Worksheet ws, LayoutDetails lyt, string extendedLink)
        {
            Placeholder primary = lyt.GetPrecedencePlaceholder("#PRIM#");

            if (lyt.isTupleLayout() == true)
            {
                return;
            }

            if (lyt.IsPlaceholderVertical(primary))
            {
                // Vertical primaries: the element label is read from the left primary column of
                // each row. SetElHrfLabRol parses that text into the element fields, and rows
                // whose label cell is empty are skipped.
                string leftPrimCol = lyt.GetLeftPrimaryCol();

                for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
                {
                    object obj = ws.Range[leftPrimCol + row, null].Value2;
                    if (obj == null)
                        continue;

                    string label = obj.ToString();

                    PrimaryElement prim = new PrimaryElement();
                    prim.SetElHrfLabRol(label);

                    // Dates are detected the same way FormatLayout looks up types: the taxonomy
                    // type first, then the DataType of the user-created element.
                    bool isDateElement = false;

                    XsdElement ele = txm.GetElementDetailByHref(prim.ElHref);
                    if (ele != null)
                    {
                        if (ele.Type == "http://www.xbrl.org/2003/instance:dateItemType" || ele.Type == "http://www.xbrl.org/2003/instance:datetimeItemType")
                        {
                            isDateElement = true;
                        }
                    }
                    else
                    {
                        braroMex.braroMexCore.Classes.NewElementRep rp = new braroMex.braroMexCore.Classes.NewElementRep();
                        braroMex.braroMexCore.Classes.NewElement newEle = rp.GetNewElementDetailsByHref(prim.ElHref);

                        if (newEle.DataType == "http://www.xbrl.org/2003/instance:dateItemType" || newEle.DataType == "http://www.xbrl.org/2003/instance:datetimeItemType")
                        {
                            isDateElement = true;
                        }
                    }

                    // Every table cell in a date row loses its validation and is set to text. Any
                    // exception from Validation.Delete is discarded, so the format change still
                    // happens.
                    if (isDateElement)
                    {
                        for (int colAsc = lyt.TablePlaceholder.StartCol.Asc(); colAsc <= lyt.TablePlaceholder.EndCol.Asc(); colAsc++)
                        {
                            Microsoft.Office.Interop.Excel.Range range = ws.Range[colAsc.Chr() + row, null];

                            try
                            {
                                range.Validation.Delete();
                            }
                            catch
                            {
                                //do nothing
                            }
                            range.NumberFormat = "@";
                        }
                    }
                }
            }
            else if (lyt.IsPlaceholderHorizontal(primary))
            {
                // Horizontal primaries take the element from the top primary row of each column.
                // Cells in date columns are also centred.
                int topPrimRow = lyt.GetTopPrimaryRow();

                for (int colAsc = lyt.TablePlaceholder.StartCol.Asc(); colAsc <= lyt.TablePlaceholder.EndCol.Asc(); colAsc++)
                {
                    object obj = ws.Range[colAsc.Chr() + topPrimRow, null].Value2;
                    if (obj == null)
                        continue;

                    string label = obj.ToString();

                    PrimaryElement prim = new PrimaryElement();
                    prim.SetElHrfLabRol(label);

                    bool isDateElement = false;

                    XsdElement ele = txm.GetElementDetailByHref(prim.ElHref);
                    if (ele != null)
                    {
                        if (ele.Type == "http://www.xbrl.org/2003/instance:dateItemType" || ele.Type == "http://www.xbrl.org/2003/instance:datetimeItemType")
                        {
                            isDateElement = true;
                        }
                    }
                    else
                    {
                        braroMex.braroMexCore.Classes.NewElementRep rp = new braroMex.braroMexCore.Classes.NewElementRep();
                        braroMex.braroMexCore.Classes.NewElement newEle = rp.GetNewElementDetailsByHref(prim.ElHref);

                        if (newEle.DataType == "http://www.xbrl.org/2003/instance:dateItemType" || newEle.DataType == "http://www.xbrl.org/2003/instance:datetimeItemType")
                        {
                            isDateElement = true;
                        }
                    }

                    if (isDateElement)
                    {
                        for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
                        {
                            Microsoft.Office.Interop.Excel.Range range = ws.Range[colAsc.Chr() + row, null];
                            try
                            {
                                range.Validation.Delete();
                            }
                            catch
                            {
                                //do nothing
                            }

                            range.NumberFormat = "@";
                            range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                        }
                    }
                }
            }

            // Date placeholders. In #STDT# and #ENDT# placeholders, each cell across the table
            // (along the row for horizontal, down the column for vertical) goes through
            // SetDateFormula, with forStartDate true for start and false for end. #STDTENDTDATE#
            // builds combined captions from both. Placeholders that are neither horizontal nor
            // vertical are skipped.
            foreach (Placeholder p in lyt.Placeholders)
            {
                if (p.PlaceholderId == "#STDT#")
                {
                    if (lyt.IsPlaceholderHorizontal(p))
                    {
                        for (int colAsc = lyt.TablePlaceholder.StartCol.Asc(); colAsc <= lyt.TablePlaceholder.EndCol.Asc(); colAsc++)
                        {
                            this.SetDateFormula(ws.Range[colAsc.Chr() + p.StartRow, null], true);
                        }
                    }
                    else if (lyt.IsPlaceholderVertical(p))
                    {
                        for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
                        {
                            this.SetDateFormula(ws.Range[p.StartCol + row, null], true);
                        }
                    }
                }
                else if (p.PlaceholderId == "#ENDT#")
                {
                    if (lyt.IsPlaceholderHorizontal(p))
                    {
                        for (int colAsc = lyt.TablePlaceholder.StartCol.Asc(); colAsc <= lyt.TablePlaceholder.EndCol.Asc(); colAsc++)
                        {
                            this.SetDateFormula(ws.Range[colAsc.Chr() + p.StartRow, null], false);
                        }
                    }
                    else if (lyt.IsPlaceholderVertical(p))
                    {
                        for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
                        {
                            this.SetDateFormula(ws.Range[p.StartCol + row, null], false);
                        }
                    }
                }
                else if (p.PlaceholderId == "#STDTENDTDATE#")
                {
                    this.SetCombineDateFormula(ref ws, p, lyt, extendedLink);
                }
            }
        }

        public void WriteCombimeDateformulaToAllsheets()
        {
            // Collects every qualifying sheet, then calls CallWriteCommbineDateFormulaMultiple in
            // passes; each pass retries only the sheets that threw in the pass before, for at most
            // five passes. If a sheet fails once and then succeeds, the loop ends after the second
            // pass and nothing is reported.
            List<string> allSheets = new List<string>();
            foreach (Microsoft.Office.Interop.Excel.Worksheet ws in CommonData._WORKBOOK.Sheets)
            {
                if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper())) { continue; }
                if (SheetEditorBL.IsiFileSheet(ws.Name) == false) { continue; }
                shtbl = new SheetEditorBL();
                // GetSheetDetails is called with false, false here, whereas the other entry points
                // pass true, true.
                SheetDetails sheetData = shtbl.GetSheetDetails(ws.Name, false, false);
                if (!sheetData.IsActive) continue;
                if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet) { continue; }
                allSheets.Add(ws.Name);
            }

            int iMultipleTry = 0;
            Exception expection=null; 
            while (allSheets.Count >0 && iMultipleTry < 5)
            {
                allSheets = CallWriteCommbineDateFormulaMultiple(allSheets, ref expection);
                iMultipleTry = iMultipleTry + 1;
            }

            // If sheets still fail after five passes, the exception kept from the last failing
            // sheet is logged and shown together with the comma-separated names of the failed
            // sheets.
            if (allSheets.Count > 0)
            {
                ApplicationLog.WriteLog(expection);
                MsgBox.Show(MessageResource.GEN_02 + System.Environment.NewLine + "WriteCommbineDateFormula failed for: " + System.Environment.NewLine + string.Join(",", allSheets.ToArray()), expection);
            }
        }

        private List<string> CallWriteCommbineDateFormulaMultiple(List<string> allSheets, ref Exception expection)
        {
            // Processes each named sheet. For every root layout, in the reverse of the order
            // GetRootLayoutDetail returns, it gathers the related layouts and passes them to
            // CustomDateEditor.ChangeCombineDateFormula. Any exception marks the sheet as failed
            // and is stored through the ref parameter, overwriting earlier ones. The returned list
            // holds only the failed names. GcCollect runs after each sheet, and also inside the
            // catch.
            List<string> failedSheets = new List<string>();
            foreach (string sheetName in allSheets)
            {
                try
                {
                    Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.Sheets[sheetName] as Microsoft.Office.Interop.Excel.Worksheet;

                    CustomDateEditor customdateEditor = new CustomDateEditor();
                   

                    LayoutEditorBL layoutBl = new LayoutEditorBL();
                    List<LayoutDetails> rootDetails = new List<LayoutDetails>();
                    rootDetails = layoutBl.GetRootLayoutDetail(ws, true);

                    rootDetails.Reverse();

                    foreach (LayoutDetails layout in rootDetails)
                    {
                        List<LayoutDetails> relatedLayout = layoutBl.GetRelatedLayoutDetails(ws.Name, layout.LayoutIndex);
                        customdateEditor.ChangeCombineDateFormula(relatedLayout, ws);
                    }
                }
                catch (Exception ex)
                {
                    expection = ex;
                    failedSheets.Add(sheetName);
                    CommonData.GcCollect();
                }
                CommonData.GcCollect();
            }
            return failedSheets;
        }
        
        // called by WriteDateFormulaToLayout
        private void SetDateFormula(Microsoft.Office.Interop.Excel.Range range, bool forStartDate)
        {
            // Only the exact captions "Current Year" and "Previous Year" are replaced. The
            // replacement is '=' followed by the matching start or end value from the application
            // config, which Excel then evaluates as a formula. Any other content stays as it is.
            // The cell is locked in every case, including when nothing was replaced.
            if (forStartDate == true)
            {
                if (Convert.ToString(range.Value2) == "Current Year")
                {
                    range.Value2 = "="+CommonData._APPCONFIG.CurrentStartDate; 
                }
                else if (Convert.ToString(range.Value2) == "Previous Year")
                {
                    range.Value2 = "="+CommonData._APPCONFIG.PreviousStartDate;  
                }
            }
            else
            {
                if (Convert.ToString(range.Value2) == "Current Year")
                {
                    range.Value2 = "="+CommonData._APPCONFIG.CurrentEndDate; 
                }
                else if (Convert.ToString(range.Value2) == "Previous Year")
                {
                    range.Value2 = "="+CommonData._APPCONFIG.PreviousEndDate;  
                }
            }
            range.Locked = true;
        }

        // STDTENDTDATE: builds the combined date text from the start date and end date placeholders
        private void SetCombineDateFormula(ref Microsoft.Office.Interop.Excel.Worksheet ws, Placeholder currPlc, LayoutDetails lyt, string extendedLink)
        { 
            // The layout's first #STDT# and first #ENDT# placeholders give the date cells. If
            // either is missing, nothing is written.
            Placeholder startDate= null;
            Placeholder endDate = null;
            foreach (Placeholder plc in lyt.Placeholders)
            {
                if (plc.PlaceholderId == "#STDT#")
                {
                    startDate = plc;
                    break;
                }
            }
            foreach (Placeholder plc in lyt.Placeholders)
            {
                if (plc.PlaceholderId == "#ENDT#")
                {
                    endDate = plc;
                    break;
                }                
            }

            Microsoft.Office.Interop.Excel.Range range = null;
            string value = string.Empty;
            if (startDate != null && endDate != null)
            {
                if (lyt.IsPlaceholderHorizontal(currPlc))
                {
                    for (int colAsc = lyt.TablePlaceholder.StartCol.Asc(); colAsc <= lyt.TablePlaceholder.EndCol.Asc(); colAsc++)
                    {
                        // Horizontal case, one column at a time. The caption decides the period.
                        // "Previous Year - Previous Year" and "Current Year - Current Year" use
                        // the global previous or current dates. Any other caption is parsed from
                        // the displayed text of the start and end date cells, and
                        // Convert.ToDateTime throws if that text is not a date.
                        bool FirstDayofTheMonth = false;
                        bool FiscalyearEE = false;
                        DateTime ReStartDate = DateTime.MinValue;
                        DateTime ReEndDate = DateTime.MinValue;
                        range = ws.Range[colAsc.Chr() + currPlc.StartRow, null];
                        if (range.Value2.ToString() == "Previous Year - Previous Year")
                        {
                            ReStartDate = GetPlaceholderValue.GlobalPreviousStartDate();
                            ReEndDate = GetPlaceholderValue.GlobalPreviousEndDate();
                                                        
                        }
                        else if (range.Value2.ToString()=="Current Year - Current Year")
                        {
                            ReStartDate = GetPlaceholderValue.GlobalCurrentStartDate();
                            ReEndDate = GetPlaceholderValue.GlobalCurrentEndDate();
                        }
                        else
                        {
                       
                        string RefStartDate = (ws.Range[colAsc.Chr() + startDate.StartRow, null].Text).ToNullString();
                        string RefEndDate = (ws.Range[colAsc.Chr() + endDate.StartRow, null].Text).ToNullString();
                         ReStartDate = System.Convert.ToDateTime(RefStartDate);
                         ReEndDate = System.Convert.ToDateTime(RefEndDate);
                        DateTime prevToPrevStartDate = GetPlaceholderValue.GlobalPreviousToPreviousStartDate();
                        DateTime prevToPrevEndDate = GetPlaceholderValue.GlobalPreviousToPreviousEndDate();
                        // When the parsed period equals the global previous-to-previous period and
                        // this sheet's link is one of the balance sheets, FirstDayofTheMonth is
                        // set. It becomes true when the day after the global previous end, moved
                        // back one year, equals the global previous start, meaning the previous
                        // period spans exactly one year.
                        if (prevToPrevStartDate == ReStartDate && ReEndDate == prevToPrevEndDate && CommonData._BALANCESHEETS.Contains(extendedLink))
                           {
                                DateTime Date = GetPlaceholderValue.GlobalPreviousEndDate();
                                Date = Date.AddDays(1);
                                DateTime  ONEYearPriorDate = Date.AddYears(-1);
                                if (ONEYearPriorDate == GetPlaceholderValue.GlobalPreviousStartDate())
                                {
                                    FirstDayofTheMonth = true;
                                }
                           }
                        }
                      
                        // FiscalyearEE marks a period of exactly one year: the end date moved back
                        // one year and forward one day must land on the start date. A period
                        // running from the first of a month to the last day of the month before,
                        // one year later, passes this test; a half-year period does not.
                        DateTime ONEYearPriorReEndDate = ReEndDate.AddYears(-1);
                        if (ONEYearPriorReEndDate.AddDays(1) == ReStartDate)
                        {
                            FiscalyearEE = true;
                        }


                        // The formulas read each date as text laid out day-month-year, with the
                        // two-digit day at characters 1-2, the month at 4-5 and the four-digit
                        // year at 7-10; MID extracts these and DATE puts them back together. In
                        // this horizontal case the end cell is the row directly below the start
                        // date row, not the #ENDT# placeholder's row.
                        string startDatecell = colAsc.Chr() + startDate.StartRow;
                       
                        string cellname = colAsc.Chr() + (startDate.StartRow + 1);
                        // Choice of output. A one-year period shows only the end date: in full
                        // when FirstDayofTheMonth is set, otherwise as the year alone. Other
                        // periods on balance-sheet links show the full end date. All remaining
                        // periods show "start - end", with both dates in full.
                        if (FiscalyearEE==true)
                        {
                            if (FirstDayofTheMonth == true)
                            {
                                value = "=TEXT(DATE(MID(" + cellname + ",7,4),MID(" + cellname + ",4,2),MID(" + cellname + ",1,2))," + '"' + "dd MMMM yyyy" + '"' + ")";
                            }
                            else
                            {
                                value = "=TEXT(DATE(MID(" + cellname + ",7,4),MID(" + cellname + ",4,2),MID(" + cellname + ",1,2))," + "\"" + "yyyy" + "\"" +
                                                                 ")";
                            }
                        }
                        else
                        {
                            if (CommonData._BALANCESHEETS.Contains(extendedLink))
                            {
                                if (FirstDayofTheMonth == true)
                                {
                                    value = "=TEXT(DATE(MID(" + cellname + ",7,4),MID(" + cellname + ",4,2),MID(" + cellname + ",1,2))," + "\"" + "dd MMMM yyyy" + "\"" +
                                                                     ")";
                                }
                                else
                                {
                                    value = "=TEXT(DATE(MID(" + cellname + ",7,4),MID(" + cellname + ",4,2),MID(" + cellname + ",1,2))," + "\"" + "dd MMMM yyyy" + "\"" +
                                                                     ")";
                                }
                            }
                            else
                            {
                                value = "=TEXT(DATE(MID(" + startDatecell + ",7,4),MID(" + startDatecell + ",4,2),MID(" + startDatecell + ",1,2))," + "\"" + "dd MMMM yyyy" + "\"" +
                               ")&" + "\"" + " - "
                               + "\"&TEXT(DATE(MID(" + cellname + ",7,4),MID(" + cellname + ",4,2),MID(" + cellname + ",1,2))," + "\"" + "dd MMMM yyyy" + "\"" +
                               ")";
                            }
                        }
                        // The cell is set to General before the formula is written, so Excel
                        // evaluates it instead of storing it as text, and the cell is then locked.
                        // Rows with one-year captions get a height of 19.5 points; the others get
                        // 32.
                        range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                        range.NumberFormat = "General";
                        range.Value2 = value;
                        range.Locked = true;
                        if (FiscalyearEE == true)
                        { range.RowHeight = 19.5; }
                        else { range.RowHeight = 32; }
                    } 
                   
                }
                else if (lyt.IsPlaceholderVertical(currPlc))
                {
                    // Vertical case, one row at a time: the start and end cells are in the #STDT#
                    // and #ENDT# columns of the same row. The output rules differ from the
                    // horizontal case. A one-year period shows only the year, whatever
                    // FirstDayofTheMonth is. A balance-sheet period that is not one year shows the
                    // year when FirstDayofTheMonth is set, and the full end date otherwise.
                    for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
                    { 
                        bool FirstDayofTheMonth = false;
                        bool FiscalyearEE = false;
                        DateTime ReStartDate = DateTime.MinValue;
                        DateTime ReEndDate = DateTime.MinValue;
                        range = ws.Range[currPlc.StartCol + row, null];
                        if (range.Value2.ToString() == "Previous Year - Previous Year")
                        {
                            ReStartDate = GetPlaceholderValue.GlobalPreviousStartDate();
                            ReEndDate = GetPlaceholderValue.GlobalPreviousEndDate();

                        }
                        else if (range.Value2.ToString() == "Current Year - Current Year")
                        {
                            ReStartDate = GetPlaceholderValue.GlobalCurrentStartDate();
                            ReEndDate = GetPlaceholderValue.GlobalCurrentEndDate();
                        }
                        else
                        {

                            string RefStartDate = (ws.Range[startDate.StartCol + row, null].Text).ToNullString();
                            string RefEndDate = (ws.Range[endDate.StartCol + row, null].Text).ToNullString();
                            ReStartDate = System.Convert.ToDateTime(RefStartDate);
                            ReEndDate = System.Convert.ToDateTime(RefEndDate);
                            DateTime prevToPrevStartDate = GetPlaceholderValue.GlobalPreviousToPreviousStartDate();
                            DateTime prevToPrevEndDate = GetPlaceholderValue.GlobalPreviousToPreviousEndDate();
                            if (prevToPrevStartDate == ReStartDate && ReEndDate == prevToPrevEndDate && CommonData._BALANCESHEETS.Contains(extendedLink))
                            {
                                DateTime Date = GetPlaceholderValue.GlobalPreviousEndDate();
                                Date = Date.AddDays(1);
                                DateTime ONEYearPriorDate = Date.AddYears(-1);
                                if (ONEYearPriorDate == GetPlaceholderValue.GlobalPreviousStartDate())
                                {
                                    FirstDayofTheMonth = true;
                                }
                            }
                        }

                        DateTime ONEYearPriorReEndDate = ReEndDate.AddYears(-1);
                        if (ONEYearPriorReEndDate.AddDays(1) == ReStartDate)
                        {
                            FiscalyearEE = true;
                        }


                        
                        string startDatecell = startDate.StartCol + row;
                        string cellname = endDate.StartCol + row;
                       
                        if (FiscalyearEE == true)
                        {
                            if (FirstDayofTheMonth == true)
                            {
                                value = "=TEXT(DATE(MID(" + cellname + ",7,4),MID(" + cellname + ",4,2),MID(" + cellname + ",1,2))," + '"' + "yyyy" + '"' + ")";
                            }
                            else
                            {
                                value = "=TEXT(DATE(MID(" + cellname + ",7,4),MID(" + cellname + ",4,2),MID(" + cellname + ",1,2))," + "\"" + "yyyy" + "\"" +
                                ")";
                            }
                        }
                        else
                        {
                            if (CommonData._BALANCESHEETS.Contains(extendedLink))
                            {
                                if (FirstDayofTheMonth == true)
                                {
                                    value = "=TEXT(DATE(MID(" + cellname + ",7,4),MID(" + cellname + ",4,2),MID(" + cellname + ",1,2))," + "\"" + "yyyy" + "\"" +
                                    ")";

                                }
                                else
                                {
                                    value = "=TEXT(DATE(MID(" + cellname + ",7,4),MID(" + cellname + ",4,2),MID(" + cellname + ",1,2))," + "\"" + "dd MMMM yyyy" + "\"" +
                                    ")";
                                }
                            }
                            else
                            {
                                value = "=TEXT(DATE(MID(" + startDatecell + ",7,4),MID(" + startDatecell + ",4,2),MID(" + startDatecell + ",1,2))," + "\"" + "dd MMMM yyyy" + "\"" +
                               ")&" + "\"" + " - "
                               + "\"&TEXT(DATE(MID(" + cellname + ",7,4),MID(" + cellname + ",4,2),MID(" + cellname + ",1,2))," + "\"" + "dd MMMM yyyy" + "\"" +
                               ")";
                            }
                        }
                        range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                        range.NumberFormat = "General";
                        range.Value2 = value;
                        range.Locked = true;
                        if (FiscalyearEE == true)
                        { range.RowHeight = 19.5; }
                        else { range.RowHeight = 32; }
                    }
                }
            }
        }

        public void WriteUnitScaleForSheets(Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            // Applies the same sheet guards as WriteDateFormulaToAllSheets, then runs
            // WriteUnitScaleForLayout on each layout. The layout is passed by ref because a
            // placeholder may be deleted from it.
            if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper())) { return; }
            if (SheetEditorBL.IsiFileSheet(ws.Name) == false) { return; }

            shtbl = new SheetEditorBL();
            SheetDetails sheetData = shtbl.GetSheetDetails(ws.Name, true, true);
            if(!sheetData.IsActive) return;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet) { return; }

            for (int i = 0; i < sheetData.Layouts.Count; i++)
            {
                LayoutDetails lyt = sheetData.Layouts[i];
                WriteUnitScaleForLayout(ws, ref lyt);
            }
        }

        public void WriteUnitScaleForLayout(Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lyt)
        {
            // Fills the "Unit - Scale" caption cells of #UNITSCALE# placeholders. When both the
            // unit-scale and primary placeholders are horizontal, each caption column gets '='
            // plus the global unit scale for monetary elements, "%" for percent elements, and is
            // cleared otherwise. If no column was monetary or percent, the placeholder is deleted.
            // With a vertical primary, the placeholder is kept only if some row's element is
            // monetary. Vertical unit-scale placeholders get the global scale in each caption
            // cell.
            Placeholder prim = lyt.Placeholders.Find(p => p.PlaceholderId == "#PRIM#");

            for (int placeHolderCt = 0; placeHolderCt < lyt.Placeholders.Count; placeHolderCt++)
            {
                Placeholder currPlaceholder = lyt.Placeholders[placeHolderCt];
                if (currPlaceholder.PlaceholderId == "#UNITSCALE#")
                {
                    if (lyt.IsPlaceholderHorizontal(currPlaceholder))
                    {
                        bool deleteUnitScale = true;

                        // if prim placeholder is also horizontal
                        if (lyt.IsPlaceholderHorizontal(prim))
                        {
                            for (int colAsc = lyt.TablePlaceholder.StartCol.Asc(); colAsc <= lyt.TablePlaceholder.EndCol.Asc(); colAsc++)
                            {
                                // Only cells still showing the caption "Unit - Scale" are
                                // rewritten. A cell that already holds a formula or "%" from an
                                // earlier run does not match and is left unchanged.
                                if ((ws.Range[colAsc.Chr() + currPlaceholder.StartRow, null].Value2).ToNullString() == "Unit - Scale")
                                {
                                    // If the primary element is monetary datatype set the Unit Scale
                                    braroMex.braroMexCore.Classes.PrimaryElement priElement = GetPlaceholderValue.GetPrimaryElementForCell(colAsc.Chr(), lyt.TablePlaceholder.StartRow, ref ws, ref lyt, prim);
                                    XsdElement priEle = priElement == null ? null : txm.GetElementDetailByHref(priElement.ElHref);
                                    if (priEle?.Type == "http://www.xbrl.org/2003/instance:monetaryItemType")
                                    {
                                        ws.Range[colAsc.Chr() + currPlaceholder.StartRow, null].Value2 = "=" + CommonData._APPCONFIG.GlobalUnitScale;
                                        deleteUnitScale = false;
                                    }
                                    else if (priEle?.Type == "http://www.xbrl.org/dtr/type/numeric:percentItemType")
                                    {
                                        ws.Range[colAsc.Chr() + currPlaceholder.StartRow, null].Value2 = "%";
                                        deleteUnitScale = false;
                                    }
                                    else
                                    {
                                        ws.Range[colAsc.Chr() + currPlaceholder.StartRow, null].Value2 = string.Empty;
                                    }

                                    ws.Range[colAsc.Chr() + currPlaceholder.StartRow, null].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                                    ws.Range[colAsc.Chr() + currPlaceholder.StartRow, null].Locked = true;
                                }
                            }

                            // delete the unit scale if the prim element is not monetary
                            if (deleteUnitScale)
                            {
                                LayoutEditorBL layoutEditor = new LayoutEditorBL();
                                layoutEditor.DeletePlaceholderFromLayout(ref ws, ref lyt, ref currPlaceholder);
                                // Deleting the placeholder changes lyt.Placeholders, so the scan
                                // over placeholders stops after the deletion.
                                break;
                            }
                        }
                        else  // if prim element is vertical
                        {
                            // The element is read from the table's first column on each row. One
                            // monetary row is enough to keep the placeholder.
                            for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
                            {
                                braroMex.braroMexCore.Classes.PrimaryElement priElement = GetPlaceholderValue.GetPrimaryElementForCell(lyt.TablePlaceholder.StartCol, row, ref ws, ref lyt, prim);
                                XsdElement priEle = priElement == null ? null : txm.GetElementDetailByHref(priElement.ElHref);
                                if (priEle?.Type == "http://www.xbrl.org/2003/instance:monetaryItemType")
                                {
                                    deleteUnitScale = false;
                                }
                            }

                            if (deleteUnitScale)
                            {
                                LayoutEditorBL layoutEditor = new LayoutEditorBL();
                                layoutEditor.DeletePlaceholderFromLayout(ref ws, ref lyt, ref currPlaceholder);
                                break;
                            }

                            for (int colAsc = lyt.TablePlaceholder.StartCol.Asc(); colAsc <= lyt.TablePlaceholder.EndCol.Asc(); colAsc++)
                            {
                                if ((ws.Range[colAsc.Chr() + currPlaceholder.StartRow, null].Value2).ToNullString() == "Unit - Scale")
                                {
                                    string unitScale = "=" + CommonData._APPCONFIG.GlobalUnitScale;
                                    ws.Range[colAsc.Chr() + currPlaceholder.StartRow, null].Value2 = unitScale;
                                    ws.Range[colAsc.Chr() + currPlaceholder.StartRow, null].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                                    ws.Range[colAsc.Chr() + currPlaceholder.StartRow, null].Locked = true;
                                }
                            }
                        }
                    }
                    else if (lyt.IsPlaceholderVertical(currPlaceholder))
                    {
                        for (int rowNo = lyt.TablePlaceholder.StartRow; rowNo <= lyt.TablePlaceholder.EndRow; rowNo++)
                        {
                            if ((ws.Range[currPlaceholder.StartCol + rowNo, null].Value2).ToNullString() == "Unit - Scale")
                            {
                                string unitScale = "=" + CommonData._APPCONFIG.GlobalUnitScale;
                                ws.Range[currPlaceholder.StartCol + rowNo, null].Value2 = unitScale;

                                ws.Range[currPlaceholder.StartCol + rowNo, null].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                                ws.Range[currPlaceholder.StartCol + rowNo, null].Locked = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Insert Title at A1
        /// </summary>
        /// <param name="ws">Worksheet object</param>
        public void InsertSheetTitle(Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            // Builds the sheet header. Row 1 is set to 65 points and holds the header picture and
            // the top menu buttons. Row 2 is set to 30 points and holds a grey rectangle with the
            // extended link's title in white. The title is also written to E2, columns A and B are
            // hidden, and the sheet is locked again. The method returns early, leaving the sheet
            // unlocked, when the sheet has no SheetID or fails the locked-sheet or iFile checks.
            Startup.UnlockAllSheets(ws.Name);

            sht = new SheetDetails(ws.Name);
            if (String.IsNullOrEmpty(sht.SheetID))
                return;

            string title = null;

            List<TaxonomyManaging.ExtendedLink> extLinks = txm.GetExtendedLinks(string.Empty);

            if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper())) { return; }
            if (SheetEditorBL.IsiFileSheet(ws.Name) == false) { return; }


            string extLinkName = sht.ExtendedLink;

            // The title keeps only the text after the first ']'. If there is no ']', IndexOf
            // returns -1, the start index becomes 0, and the whole title is kept.
            TaxonomyManaging.ExtendedLink ext = extLinks.Find((p => p.RoleUri == extLinkName));
            // removing roleType id and extended link rolenumber from title ie, - [IN000005] - 490000 - ...
            title = ext.Title.Substring(ext.Title.IndexOf("]") + 1);
            Microsoft.Office.Interop.Excel.Range Row = ws.get_Range("A1", null);
            Row.EntireRow.RowHeight = 65;
            Double RowWidth = Convert.ToInt32(Row.Left);
            // The header picture is placed at A1's left edge, 782 by 65 points. It is both linked
            // to the file and saved with the document, and it floats free of the cells, so later
            // row or column changes do not move or resize it.
            Microsoft.Office.Interop.Excel.Shape oShpImg = ws.Shapes.AddPicture(CommonData.braroMexFolder + "\\Images\\Templateheader.png", Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoCTrue, (float)RowWidth, 0, 782, 65);
            oShpImg.Placement = XlPlacement.xlFreeFloating;
            CreateTopMenuButtons(ws);
            Row = ws.get_Range("A2", null);
            Row.EntireRow.RowHeight = 30;
            RowWidth = Convert.ToInt32(Row.Left);
            Microsoft.Office.Interop.Excel.Shape osheet = ws.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)RowWidth, 66, 550, 28);
            osheet.TextFrame.Characters().Insert(title);
            osheet.Placement = XlPlacement.xlFreeFloating;
            osheet.TextFrame.Orientation = MsoTextOrientation.msoTextOrientationHorizontal;
            osheet.TextFrame.VerticalAlignment =XlVAlign.xlVAlignCenter;
            osheet.TextFrame.HorizontalAlignment = XlHAlign.xlHAlignLeft;
            osheet.TextFrame.Characters().Font.ColorIndex = ExcelColor2003.White;
            // Titles shorter than 80 characters get 14-point text; longer titles get 12-point
            // text.
            if (title.Length < 80)
            {
                osheet.TextFrame.Characters().Font.Size = 14;
            }
                else
            {
                osheet.TextFrame.Characters().Font.Size = 12;
            }
            osheet.Fill.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(150, 150, 150));
            osheet.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse; 

            ws.get_Range("E2", null).Value2 = title;
            ws.get_Range("E2", null).ShrinkToFit = true;

            // Columns A and B are hidden last. The header shapes are free-floating, so they stay
            // where they were placed.
            ws.get_Range("A1", "B1").EntireColumn.Hidden = true;

            Startup.LockAllSheets(ws.Name);
        }

        /// <summary>
        /// Insert Title at A1 of the error sheet
        /// </summary>
        /// <param name="ws">Worksheet object</param>
        public void InsertSheetTitleInErrorSheet(Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            Startup.UnlockAllSheets(ws.Name);
                       
            // Same header as InsertSheetTitle, but with the fixed title "Validation Errors", which
            // is 17 characters and so gets 14-point text, on a rectangle 700 points wide. There is
            // no SheetID or extended-link lookup, no value in E2, no column hiding and no
            // relocking.
            string title = "Validation Errors";

            Microsoft.Office.Interop.Excel.Range Row = ws.get_Range("A1", null);
            Row.EntireRow.RowHeight = 65;
            Double RowWidth = Convert.ToInt32(Row.Left);
            int cell_width = Convert.ToInt32(Row.Width);
            int cell_height = Convert.ToInt32(Row.Height);
            Microsoft.Office.Interop.Excel.Shape oShpImg = ws.Shapes.AddPicture(CommonData.braroMexFolder + "\\Images\\Templateheader.png", Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoCTrue, (float)RowWidth, 0, 782, 65);
            oShpImg.Placement = XlPlacement.xlFreeFloating;
            CreateTopMenuButtons(ws);

            cell_width = Convert.ToInt32(Row.Width);
            cell_height = Convert.ToInt32(Row.Height);
            Row = ws.get_Range("A2", null);
            Row.EntireRow.RowHeight = 30;

            RowWidth = Convert.ToInt32(Row.Left);
            cell_width = Convert.ToInt32(Row.Width);

            Microsoft.Office.Interop.Excel.Shape osheet = ws.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)RowWidth, 66, 700, 28);
            osheet.TextFrame.Characters().Insert(title);
            osheet.Placement = XlPlacement.xlFreeFloating;
            osheet.TextFrame.Orientation = MsoTextOrientation.msoTextOrientationHorizontal;
            osheet.TextFrame.VerticalAlignment = XlVAlign.xlVAlignCenter;
            osheet.TextFrame.HorizontalAlignment = XlHAlign.xlHAlignLeft;
            osheet.TextFrame.Characters().Font.ColorIndex = ExcelColor2003.White;

            if (title.Length < 80)
            {
                osheet.TextFrame.Characters().Font.Size = 14;
            }
            else
            {
                osheet.TextFrame.Characters().Font.Size = 12;
            }
            osheet.Fill.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(150, 150, 150));
            osheet.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse; 
            ws.get_Range("E2", null).ShrinkToFit = true;
        }

        /// <summary>
        /// To hide the extra rows around each layout
        /// </summary>
        /// <param name="ws">Worksheet object</param>
        /// <param name="sht">sheetDetails object</param>
        /// <param name="vwLink">link used for switching the view</param>
        public void HideExtraLytRows(Microsoft.Office.Interop.Excel.Worksheet ws, SheetDetails sht, string vwLink)
        {
            // For each layout, hides the padding rows above it (from its actual start row to the
            // row before StartRow) and the rows from EndRow through its actual end row. For the
            // first layout it also hides row 4 and may add the view-switch link and, on the
            // FilingInformation sheet, an 'Edit' link with an instruction line in row 3.
            for (int i = 0; i < sht.Layouts.Count; i++)
            {
                LayoutDetails lyt = sht.Layouts[i];

                if (i == 0)
                {
                    //hide extra first row that contains hyperlink to return back to Contents page
                    ws.get_Range("A" + 4, "A" + 4).EntireRow.Hidden = true;

                    if (vwLink != string.Empty)
                    {
                        // The view link goes in row 3, in the column of the layout's first
                        // placeholder that starts in column D, merged with the next column. Such a
                        // placeholder must exist whenever vwLink is not empty.
                        Placeholder rdio = lyt.Placeholders.Find((p => p.StartCol == "D"));
                        Microsoft.Office.Interop.Excel.Range options = ws.get_Range(rdio.StartCol + 3, null);
                        ws.get_Range(rdio.StartCol + 3, (rdio.StartCol.Asc() + 1).Chr() + 3).Merge(true);
                        options.HorizontalAlignment = XlHAlign.xlHAlignRight;
                        // Hyperlinks.Add takes the anchor, an empty address, an empty sub-address,
                        // the screen tip "Swiching View" and the display text vwLink, so the cell
                        // shows the link text itself. The cell is aligned right before the call
                        // and left after it.
                        ws.Hyperlinks.Add(options, string.Empty, string.Empty, "Swiching View", vwLink);
                        options.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    }

                    if (ws.Name.ToUpper() == "FilingInformation".ToUpper())
                    {
                        Microsoft.Office.Interop.Excel.Range dopt = ws.get_Range(lyt.TablePlaceholder.StartCol + 3, null);
                        dopt.HorizontalAlignment = XlHAlign.xlHAlignRight;
                        // On FilingInformation, the cell in row 3 of the table's first column gets
                        // an "Edit" link with the screen tip "Edit Startup". The next column holds
                        // a red instruction line.
                        ws.Hyperlinks.Add(dopt, string.Empty, string.Empty, "Edit Startup", "Edit");

                        Microsoft.Office.Interop.Excel.Range opt1 = ws.get_Range((lyt.TablePlaceholder.StartCol.Asc() + 1).Chr() + 3, null);
                        opt1.Value2 = "Click on edit to open scoping question and make changes to the filing information.";
                        opt1.Font.ColorIndex = ExcelColor2003.Red;
                    }
                }
                else
                {
                    // For the second layout, when the first one is a text-block layout (LytTxb)
                    // and this layout has a left primary or domain placeholder, the row just above
                    // this layout's actual start gets the "Detail Tagging" caption in that
                    // placeholder's column. On FilingInformation, this row also gets the Edit link
                    // instead of row 3.
                    if (sht.Layouts[i - 1].LayoutType == "LytTxb" && (i - 1) == 0)
                    {
                        Placeholder plhr = lyt.LeftPlaceholders().Find((p => p.PlaceholderId == "#PRIM#" || p.PlaceholderId == "#DOM#"));
                        if (plhr != null)
                        {
                            if (ws.Name.ToUpper() == "FilingInformation".ToUpper())
                            {
                                Microsoft.Office.Interop.Excel.Range dopt = ws.get_Range(lyt.TablePlaceholder.StartCol + (lyt.GetActualStartRow() - 1), null);
                                dopt.HorizontalAlignment = XlHAlign.xlHAlignRight;
                                ws.Hyperlinks.Add(dopt, string.Empty, string.Empty, "Edit Startup", "Edit");

                                Microsoft.Office.Interop.Excel.Range opt1 = ws.get_Range((lyt.TablePlaceholder.StartCol.Asc() + 1).Chr() + (lyt.GetActualStartRow() - 1), null);
                                opt1.Value2 = "Click on edit to open scoping question and make changes to the filing information.";
                                opt1.Font.ColorIndex = ExcelColor2003.Red;
                            }

                            if ((i - 1) == 0)
                            {
                                //Provide Detail tagging caption for Primary/Dimension details -- relevant only to xbrl facts
                                Microsoft.Office.Interop.Excel.Range opt = ws.get_Range(plhr.StartCol + (lyt.GetActualStartRow() - 1), null);
                                opt.Value2 = "Detail Tagging";
                                opt.Font.Bold = true;
                                opt.Font.Color = ExcelColor2003.LightBlue;
                            }
                        }
                    }
                }


                // hide the rows above the layout
                ws.get_Range("A" + lyt.GetActualStartRow(), "A" + (lyt.StartRow - 1)).EntireRow.Hidden = true;

                // hide the rows at the end of the layout
                ws.get_Range("A" + lyt.EndRow, "A" + lyt.GetActualEndRow()).EntireRow.Hidden = true;
            }
        }

        /// <summary>
        /// To increment the decimal remark once
        /// </summary>
        /// <param name="selRange">Selected Range</param>
        public void IncDecimal(Microsoft.Office.Interop.Excel.Range selRange)
        {
            // Adds one decimal place to each number format in the selection on the active sheet. A
            // format qualifies if it starts with '#' or ends with '%'. "#,##0" becomes "#,##0.0",
            // and "#,##0.0" becomes "#,##0.00". "0.00%" becomes "0.000%": the percent sign is
            // removed first and added back at the end.
            Microsoft.Office.Interop.Excel.Worksheet currWS = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            Startup.UnlockAllSheets(currWS.Name);

            // rowCt and colCt are one past the last selected row and column. A selection that
            // reaches beyond 10000 in either direction, such as a whole column, is ignored after
            // the sheet is locked again.
            int rowCt = selRange.Rows.Count + selRange.Row;
            int colCt = selRange.Columns.Count + selRange.Column;
            if (rowCt > 10000 || colCt > 10000) { Startup.LockAllSheets(currWS.Name); return; }

            for (int rowct = selRange.Row; rowct < rowCt; rowct++)
            {
                for (int colct = selRange.Column; colct < colCt; colct++)
                {
                    // Each cell's NumberFormat is read on its own. Chr turns the column index into
                    // the address text used by get_Range.
                    string numFmtval = ((object)currWS.get_Range(colct.Chr() + rowct, null).NumberFormat).ToString();

                    // Increment the decimal only for number or percentage formats
                    if (numFmtval != null && (numFmtval.StartsWith("#") || numFmtval.EndsWith("%")))
                    {
                        bool percentSign = false;
                        //for percentage take out % sign before processing and append at the end
                        if (numFmtval.EndsWith("%"))
                        {
                            numFmtval = numFmtval.Substring(0, numFmtval.Length - 1);
                            percentSign = true;
                        }

                        if (numFmtval.Contains('.'))
                            numFmtval = numFmtval + "0";
                        else
                            numFmtval = numFmtval + ".0";

                        if (percentSign)
                            numFmtval = numFmtval + "%";

                        currWS.get_Range(colct.Chr() + rowct, null).NumberFormat = numFmtval;
                    }
                }
            }

            Startup.LockAllSheets(currWS.Name);
        }

        /// <summary>
        /// To decrement the decimal remark once
        /// </summary>
        /// <param name="selRange">Selected Range</param>
        public void DecDecimal(Microsoft.Office.Interop.Excel.Range selRange)
        {
            // Removes one decimal place. Only formats containing a '.' qualify. When exactly one
            // digit follows the dot, the dot is removed too: "#,##0.0" has 7 characters with the
            // dot at index 5, and 7 - 5 - 1 = 1, so it becomes "#,##0". "0.00%" becomes "0.0%".
            Microsoft.Office.Interop.Excel.Worksheet currWS = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            Startup.UnlockAllSheets(currWS.Name);

            int rowCt = selRange.Rows.Count + selRange.Row;
            int colCt = selRange.Columns.Count + selRange.Column;
            if (rowCt > 10000 || colCt > 10000) { Startup.LockAllSheets(currWS.Name); return; }

            for (int rowct = selRange.Row; rowct < rowCt; rowct++)
            {
                for (int colct = selRange.Column; colct < colCt; colct++)
                {
                    string numFmtval = ((object)currWS.get_Range(colct.Chr() + rowct, null).NumberFormat).ToString();

                    // Decrement the decimal only for number or percentage formats that have decimals
                    if (numFmtval != null && (numFmtval.StartsWith("#") || numFmtval.EndsWith("%")) && numFmtval.Contains("."))
                    {
                        bool percentSign = false;
                        //for percentage take out % sign before processing and append at the end
                        if (numFmtval.EndsWith("%"))
                        {
                            numFmtval = numFmtval.Substring(0, numFmtval.Length - 1);
                            percentSign = true;
                        }

                        //If one decimal then remove last two characters as we have a dot-zero at the end
                        if ((numFmtval.Length - numFmtval.IndexOf('.') - 1) == 1)
                            numFmtval = numFmtval.Substring(0, numFmtval.Length - 2);
                        else
                            numFmtval = numFmtval.Substring(0, numFmtval.Length - 1);

                        if (percentSign)
                            numFmtval = numFmtval + "%";

                        currWS.get_Range(colct.Chr() + rowct, null).NumberFormat = numFmtval;
                    }
                }
            }

            Startup.LockAllSheets(currWS.Name);
        }

        /// <summary>
        /// To add note links to the worksheet
        /// </summary>
        /// <param name="ws">Worksheet object</param>
        /// <param name="shtDet">Sheet details</param>
        /// <param name="linkData">Link data</param>
        public void AddNotes(Microsoft.Office.Interop.Excel.Worksheet ws, SheetDetails shtDet, Links linkData)
        {
           // Adds navigation hyperlinks beside rows whose primary element appears in the link
           // data, and does nothing when linkData is null. If an item's element link role is this
           // sheet's, matching rows get a text-block link one column right of the table and a
           // detail link two columns right. If its text-block role is this sheet's, matching rows
           // get a primary-statement link and a detail link in the same two columns. If its detail
           // role is this sheet's, G3 and H3 get links. Every column used is widened to 22.
           string extLinkName = TableXml.GetExtLinkFromSheetName(ws.Name);
            string currExtLink = shtDet.ExtendedLink;
            List<string> columns = new List<string>(); 


            if (linkData == null) { return; }
            foreach (var linkItem in linkData.Items)
            {
                if (linkItem.ElementExtLinkRoleUri == currExtLink)
                {
                    for (int layIndx = 0; layIndx < shtDet.Layouts.Count; layIndx++)
                    {
                        LayoutDetails lyt = shtDet.Layouts[layIndx];
                        foreach (Placeholder plHolder in lyt.Placeholders)
                        {
                            if (lyt.IsPlaceholderVertical(plHolder) && plHolder.PlaceholderId == "#PRIM#")
                            {
                                string primaryCol = lyt.GetLeftPrimaryCol();
                                for (int rowNo = lyt.TablePlaceholder.StartRow; rowNo <= lyt.TablePlaceholder.EndRow; rowNo++)
                                {

                                    // A row matches when LinkData.FilterAt applied to the cell's
                                    // label equals the item's ElementId. Empty cells are skipped
                                    // by the null check.
                                    if (((object)ws.get_Range(primaryCol + rowNo, null).Value2) != null && LinkData.FilterAt(((object)ws.get_Range(primaryCol + rowNo, null).Value2).ToString()) == linkItem.ElementId)
                                    {
                                        string detailStartRow = ((object)ws.get_Range(primaryCol + rowNo, null).Value2).ToString();

                                        string lastColTable = lyt.TablePlaceholder.EndCol;
                                        string primaryVerticalCol = ((lastColTable.Asc()) + 1).Chr();
                                        string dimsionVerticalCol = ((lastColTable.Asc()) + 2).Chr();

                                        if (!string.IsNullOrEmpty(linkItem.TextBlockHref))
                                        {
                                            ws.Hyperlinks.Add(ws.get_Range(primaryVerticalCol + rowNo, null), string.Empty, string.Empty, TextData.TextblockNoteAnchor, TextData.TextblockNoteAnchor);
                                        }
                                        if (!string.IsNullOrEmpty(linkItem.DetailExtLinkRoleUri))
                                        {
                                            ws.Hyperlinks.Add(ws.get_Range(dimsionVerticalCol + rowNo, null), string.Empty, string.Empty, TextData.DetailNoteAnchor, TextData.DetailNoteAnchor);
                                        }
                                        columns.Add(primaryVerticalCol);
                                        columns.Add(dimsionVerticalCol);
                                    }
                                }
                            }
                        }
                    }
                }

                if (linkItem.TextBlockExtLinkRoleUri == currExtLink)
                {
                    for (int layIndx = 0; layIndx < shtDet.Layouts.Count; layIndx++)
                    {
                        LayoutDetails lyt = shtDet.Layouts[layIndx];
                        foreach (Placeholder plHolder in lyt.Placeholders)
                        {
                            if (lyt.IsPlaceholderVertical(plHolder) && plHolder.PlaceholderId == "#PRIM#")
                            {

                                string primaryCol = lyt.GetLeftPrimaryCol();
                                for (int rowNo = lyt.TablePlaceholder.StartRow; rowNo <= lyt.TablePlaceholder.EndRow; rowNo++)
                                {
                                    string value = ((object)ws.get_Range(primaryCol + rowNo, null).Value2).ToString();
                                    // Here the filtered label is compared with the item's
                                    // TextBlockHref instead.
                                    if (LinkData.FilterAt(((object)ws.get_Range(primaryCol + rowNo, null).Value2).ToString()) == linkItem.TextBlockHref)
                                    {

                                        string lastColTable = lyt.TablePlaceholder.EndCol;
                                        string primaryVerticalCol = ((lastColTable.Asc()) + 1).Chr();
                                        string dimsionVerticalCol = ((lastColTable.Asc()) + 2).Chr();

                                        if (!string.IsNullOrEmpty(linkItem.ElementId))
                                        {
                                            ws.Hyperlinks.Add(ws.get_Range(primaryVerticalCol + rowNo, null), string.Empty, string.Empty, TextData.PrimaryStatementsAnchor, TextData.PrimaryStatementsAnchor);
                                        }
                                        if (!string.IsNullOrEmpty(linkItem.DetailExtLinkRoleUri))
                                        {
                                            ws.Hyperlinks.Add(ws.get_Range(dimsionVerticalCol + rowNo, null), string.Empty, string.Empty, TextData.DetailNoteAnchor, TextData.DetailNoteAnchor);
                                        }
                                        columns.Add(primaryVerticalCol);
                                        columns.Add(dimsionVerticalCol);
                                    }
                                }
                            }
                        }
                    }
                }

                if (linkItem.DetailExtLinkRoleUri == currExtLink)
                {
                    if (!string.IsNullOrEmpty(linkItem.ElementId))
                    {
                        ws.Hyperlinks.Add(ws.get_Range("G3", null), string.Empty, string.Empty, TextData.PrimaryStatementsAnchor, TextData.PrimaryStatementsAnchor);
                        columns.Add("G");
                    }
                    if (!string.IsNullOrEmpty(linkItem.TextBlockHref))
                    {
                        ws.Hyperlinks.Add(ws.get_Range("H3", null), string.Empty, string.Empty, TextData.TextblockNoteAnchor, TextData.TextblockNoteAnchor);
                        columns.Add("H");
                    }
                }
            }

            // Distinct removes repeated columns, since a column is added once for every matching
            // row and item.
            columns = columns.Distinct().ToList();
            foreach (string val in columns)
            {
                ws.get_Range(val + "1", null).EntireColumn.ColumnWidth = 22;
            }
        }

        /// <summary>
        /// To delete note links from the worksheet
        /// </summary>
        /// <param name="ws">Worksheet object</param>
        /// <param name="shtDet">Sheet details</param>
        public void DeleteNotes(Microsoft.Office.Interop.Excel.Worksheet ws, SheetDetails shtDet)
        {
            // Clears the two link columns to the right of each vertical-primary table, contents
            // and formats together through Clear, and also clears G3. The clearing is repeated
            // once for each item in CommonData.LinkElementData.
            string extLinkName = TableXml.GetExtLinkFromSheetName(ws.Name);
            string currExtLink = shtDet.ExtendedLink;
            List<string> columns = new List<string>();

            foreach (var linkItem in CommonData.LinkElementData.Items)
            {
                for (int layIndx = 0; layIndx < shtDet.Layouts.Count; layIndx++)
                {
                    LayoutDetails lyt = shtDet.Layouts[layIndx];
                    foreach (Placeholder plHolder in lyt.Placeholders)
                    {
                        if (lyt.IsPlaceholderVertical(plHolder) && plHolder.PlaceholderId == "#PRIM#")
                        {
                            string primaryCol = lyt.GetLeftPrimaryCol();

                            string lastColTable = lyt.TablePlaceholder.EndCol;
                            string primaryVerticalCol = ((lastColTable.Asc()) + 1).Chr();
                            string dimsionVerticalCol = ((lastColTable.Asc()) + 2).Chr();

                            ws.get_Range(primaryVerticalCol + lyt.TablePlaceholder.StartRow, dimsionVerticalCol + lyt.TablePlaceholder.EndRow).Clear();
                        }
                    }
                }

                ws.get_Range("G3", null).Clear();
            }

            columns = columns.Distinct().ToList();
            foreach (string val in columns)
            {
                ws.get_Range(val + "1", null).EntireColumn.ColumnWidth = 22;
            }
        }

        /// <summary>
        /// To create the ToolBox image
        /// </summary>
        /// <param name="ws">Worksheet object</param>
        /// <param name="margin">Starting point at X axis</param>
        public int CreateToolBoxImage(Microsoft.Office.Interop.Excel.Worksheet ws, int margin)
        {
            // Places the toolbox button 3 points right of margin, at y = 15, and returns its right
            // edge: margin 237 gives x = 240 and a return value of 276. CreateHelpImage and
            // CreateLegendImage follow the same pattern; CreateHomeImage uses a 6-point offset.
            int rowwidth = 0;
            int RowWidth = margin + 3;
             int RowHeight = 15;
             AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Toolbox.png", "ToolboxBtn", RowWidth, RowHeight, ToolboxImgWidth, ToolboxImgHeight, ws, new ProgressForm.VoidDelegate(CmdToolBoxBtn_Click));
            rowwidth = Convert.ToInt32(RowWidth + ToolboxImgWidth);
            return rowwidth;
        }


        /// <summary>
        /// To create the Help image
        /// </summary>
        /// <param name="ws">Worksheet object</param>
        /// <param name="margin">Starting point at X axis</param>
        public int CreateHelpImage(Microsoft.Office.Interop.Excel.Worksheet ws, int margin)
        {
            int rowwidth = 0;

            int RowWidth = margin + 3;
            int RowHeight = 15;
            AddControlImageButton(CommonData.braroMexFolder + "\\Images\\help.png", "HelpBtn", RowWidth, RowHeight, ToolboxImgWidth, ToolboxImgHeight, ws, new ProgressForm.VoidDelegate(CmdHelpBtn_Click));
            rowwidth = Convert.ToInt32(RowWidth + ToolboxImgWidth);
            return rowwidth;
        }

        // legend image
        public int CreateLegendImage(Microsoft.Office.Interop.Excel.Worksheet ws, int margin)
        {
            int rowwidth = 0;
            int RowWidth = margin + 3;
            int RowHeight = 15; 
            AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Legend.png", "LegendBtn", RowWidth, RowHeight, ToolboxImgWidth, ToolboxImgHeight, ws, new ProgressForm.VoidDelegate(CmdLegendBtn_Click));
            rowwidth = Convert.ToInt32(RowWidth + ToolboxImgWidth);
            return rowwidth;
        }
        // Home image
        public int CreateHomeImage(Microsoft.Office.Interop.Excel.Worksheet ws, int margin)
        {
            int rowwidth = 0;
            int RowWidth = margin + 6;
            int RowHeight = 15;
            AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Home.png", "HomeBtn", RowWidth, RowHeight, ToolboxImgWidth, ToolboxImgHeight, ws, new ProgressForm.VoidDelegate(CmdHomeBtn_Click));
            rowwidth = Convert.ToInt32(RowWidth + ToolboxImgWidth);
            return rowwidth;
        }

        #region Button Clicks
                
        private void CmdHelpBtn_Click()
        {
            // Help handler. It resizes the button back to its nominal size, ignoring any error in
            // the lookup, and stops if ToContinueFromSwitchViewValidationWindow returns false.
            // Otherwise it shows the UploadToPortal dialog modally, unless a form with that name
            // is already open. User details are read before the dialog opens, and the upload user
            // name and email are written after it closes.
            Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "HelpBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = (float)ToolboxImgHeight;
                    oShape.Width = (float)ToolboxImgWidth;
                }
            }
            catch
            {
            }
            if (!(braroMex.braroMexCore.UI.UserControls.SwitchValidationUserControl.ToContinueFromSwitchViewValidationWindow())) return;

            bool formopened = false;
           // OpenForms is copied into a list before the name check, so the check runs over a
           // snapshot of the collection.
           List<Form> list=new List<Form>();
           foreach (Form f in System.Windows.Forms.Application.OpenForms)
               list.Add(f);

                foreach (Form frm in list)
                {
                    if (frm.Name == "UploadToPortal")
                    {
                        formopened = true;
                      
                    }
            }
              
            
            if (!(formopened)) 
            {
                CommonData.ReadUserDetail();
                UploadToPortal up = new UploadToPortal(genrateInstanceMethod);
                up.ToCheckShowUATPanelOrNot();
                up.ShowDialog();
                CommonData.WriteUserDetails(CommonData.UploadUsername, CommonData.UploadEmail);

            }
        }
        private void genrateInstanceMethod()
        {

            // Callback handed to UploadToPortal: it runs GenerateInstance.CreateInstance inside a
            // BackgroundForm that shows a progress caption.
            GenerateInstance instToGenerate = new GenerateInstance(true);
            new BackgroundForm(instToGenerate.CreateInstance, LngLbl.Get("Generating instance data")).RunBackgroundForm();
        }
        private void CmdToolBoxBtn_Click()
        {
            // Toolbox handler: the same size reset and validation gate as the Help handler, then
            // it runs the StandardToolBox command "XbrlToolBox".
            Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "ToolboxBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = (float)ToolboxImgHeight;
                    oShape.Width = (float)ToolboxImgWidth;
                }
            }
            catch
            {
            }
            if (!(braroMex.braroMexCore.UI.UserControls.SwitchValidationUserControl.ToContinueFromSwitchViewValidationWindow())) return;

	        StandardToolBox xbrlTB = StandardToolBox.GetStandardToolbox();
            xbrlTB.ExecuteCommand("XbrlToolBox");
        }

        private void CmdHomeBtn_Click()
        {
            // Home handler: after the gate, it selects the sheet named "Content Page" and its cell
            // A1.
            Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "HomeBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = (float)ToolboxImgHeight;
                    oShape.Width = (float)ToolboxImgWidth;
                }
            }
            catch
            {
            }
            if (!(braroMex.braroMexCore.UI.UserControls.SwitchValidationUserControl.ToContinueFromSwitchViewValidationWindow())) return;

         
            Microsoft.Office.Interop.Excel.Worksheet Ws = CommonData._WORKBOOK.Sheets["Content Page"] as Microsoft.Office.Interop.Excel.Worksheet;
            Ws.Select(System.Type.Missing);
            Microsoft.Office.Interop.Excel.Range rg = Ws.get_Range("A1", null);
            rg.Select();

            return;
        
        }

        private void CmdLegendBtn_Click()
        {
            // Legend handler: closes any open FrmLegend, then shows a new topmost one at the
            // cursor position with no taskbar entry, and moves the cursor 6 pixels right and down.
            Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "LegendBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = (float)ToolboxImgHeight;
                    oShape.Width = (float)ToolboxImgWidth;
                }
            }
            catch
            {
            }
            if (!(braroMex.braroMexCore.UI.UserControls.SwitchValidationUserControl.ToContinueFromSwitchViewValidationWindow())) return;

            Form f = System.Windows.Forms.Application.OpenForms["FrmLegend"];
            if (null != f)
            {
                f.Close();
            }
            FrmLegend frmLegend = new FrmLegend();
            frmLegend.TopMost = true;
            System.Drawing.Point p = System.Windows.Forms.Cursor.Position;
            frmLegend.Location = new System.Drawing.Point(p.X, p.Y);
            frmLegend.ShowInTaskbar = false;
            System.Windows.Forms.Cursor.Position = new System.Drawing.Point(p.X + 6, p.Y + 6);
            frmLegend.Show();
        }
        #endregion

        public void DeleteToolboxShapes(Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            // Deletes header buttons whose top-left cell is in rows 1 to 3: the four named menu
            // buttons, and any shape whose name contains "ACTIVEX" ignoring case. The sheet is
            // activated and selected first.
            ws.Activate();
            ws.Select(System.Type.Missing);
            foreach (Microsoft.Office.Interop.Excel.Shape sp in ws.Shapes)
            {
                if (sp == null)
                    continue;

                try
                {
                    // TopLeftCell is read inside a try first, because reading it can throw for
                    // some shapes; those shapes are skipped and stay on the sheet.
                    Microsoft.Office.Interop.Excel.Range range = sp.TopLeftCell;
                }
                catch
                {
                    continue;
                }

                if (sp.TopLeftCell.Row < 4)
                {
                    if (sp.Name != null && (sp.Name.ToUpper().Contains("ACTIVEX") || sp.Name == "HomeBtn" || sp.Name == "LegendBtn" || sp.Name == "ToolboxBtn" || sp.Name == "HelpBtn"))
                    {
                        sp.Delete();
                    }
                }
            }
        }

        public void DeleteIntroductionShapes(Microsoft.Office.Interop.Excel.Worksheet ws, bool deleteOnlyBackground)
        {
            // With deleteOnlyBackground true, only the expand and collapse buttons and the
            // background images are deleted, matched by name. Otherwise every named shape is
            // deleted except ActiveX shapes, shapes whose names start with "Picture", the
            // Introduction link buttons, and the filing-errors and Intro background shapes.
            // Collapse_Steps and Expand_Steps are not in that exception list, so they are removed
            // as well.
            ws.Activate();
            ws.Select(System.Type.Missing);
            foreach (Microsoft.Office.Interop.Excel.Shape sp in ws.Shapes)
            {
                if (deleteOnlyBackground && sp != null && (sp.Name == "Collapse_FilingErrors" || sp.Name == "Expand_FilingErrors"
                        || sp.Name == "Intro_Collapse" || sp.Name == "Intro_Expand" || sp.Name == "Collapse_Steps" || sp.Name == "Expand_Steps"))
                {
                    sp.Delete();
                }
                else if (!deleteOnlyBackground && sp != null && sp.Name != null && !sp.Name.ToUpper().Contains("ACTIVEX")
                     && !sp.Name.StartsWith("Picture")
                    && sp.Name != "IntroBtn" && sp.Name != "OpenBtn" && sp.Name != "AppUpBtn" && sp.Name != "FAQBtn" && sp.Name != "XBRLerrorsBtn" && sp.Name != "NOEfilingBtn" && sp.Name != "BizPortBtn" && sp.Name != "UserguideBtn" && sp.Name != "otheusefulinfoBtn"
                    && sp.Name != "Collapse_FilingErrors" && sp.Name != "Expand_FilingErrors" && sp.Name != "Intro_Collapse" && sp.Name != "Intro_Expand")
                {
                    sp.Delete();
                }
            }
        }

        /// <summary>
        /// With a null sheet, rebuilds the Home, Toolbox and Help buttons on every active sheet,
        /// unlocking and relocking each one. Otherwise it rebuilds them on the given sheet without
        /// changing its protection. Old toolbox shapes are removed first. Positions chain from 165
        /// points right of A1's left edge, with 30-point gaps: if A1.Left is 0, Home sits at 171
        /// (returns 207), Toolbox at 240 (returns 276) and Help at 309.
        /// </summary>
        public void CreateTopMenuButtons(Microsoft.Office.Interop.Excel.Worksheet wsC)
        {
            if (wsC == null)
            {
                foreach (Microsoft.Office.Interop.Excel.Worksheet ws in CommonData._WORKBOOK.Sheets)
                {
                    SheetDetails sheetDet = new SheetDetails(ws.Name);
                    if (sheetDet == null || !sheetDet.IsActive)
                        continue;

                    Startup.UnlockAllSheets(ws.Name);
                    DeleteToolboxShapes(ws);

                    Microsoft.Office.Interop.Excel.Range Row = ws.get_Range("A1", null);
                    Row.EntireRow.RowHeight = 65;
                    Double RowWidth = Convert.ToInt32(Row.Left);
                     RowWidth = RowWidth + 165;
                    int int_Row = CreateHomeImage(ws, Convert.ToInt32(RowWidth));
                    int_Row = int_Row + 30;
                    int_Row = CreateToolBoxImage(ws, Convert.ToInt32(int_Row));
                    int_Row = int_Row + 30;

                    CreateHelpImage(ws, int_Row);

                    Startup.LockAllSheets(ws.Name);
                }
            }
            else
            {
                 DeleteToolboxShapes(wsC);

                    Microsoft.Office.Interop.Excel.Range Row = wsC.get_Range("A1", null);
                    Row.EntireRow.RowHeight = 65;
                    Double RowWidth = Convert.ToInt32(Row.Left);
                    RowWidth = RowWidth + 165;
                    int int_Row = CreateHomeImage(wsC, Convert.ToInt32(RowWidth));
                    int_Row = int_Row + 30;
                    int_Row = CreateToolBoxImage(wsC, Convert.ToInt32(int_Row));
                    int_Row = int_Row + 30;

                    CreateHelpImage(wsC, int_Row);
            }
        }

        #region IntroductionSheet

        public void CreateIntroductionImage()
        {
            // Rebuilds the Introduction sheet. It clears the old shapes, draws the starting state
            // (filing errors expanded, steps collapsed), then places the image buttons relative to
            // cell I15 and cells P13 to P29. In these calls the variable named RowHeight holds the
            // x position and RowWidth holds the y position. Errors are logged, and the sheet is
            // locked again in finally.
            Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.Sheets["Introduction"] as Microsoft.Office.Interop.Excel.Worksheet;

            try
            {
                Startup.UnlockAllSheets(ws.Name);

                DeleteIntroductionShapes(ws, false);

                AddIntroErrorExpandStepsCollapseButton(ws);

                Microsoft.Office.Interop.Excel.Range rng = ws.get_Range("I15", null);
                // The Introduction button sits 11 points right of I15's left edge and 46 points
                // above its top, at 78 by 78. The Open button is 100 points further right on the
                // same line.
                int RowHeight = Convert.ToInt32(rng.Left) + 11;
                int RowWidth = Convert.ToInt32(rng.Top) - 46;
                AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Introduction.png", "IntroBtn", RowHeight, RowWidth, 78, 78, ws, new ProgressForm.VoidDelegate(this.CmdIntroductionBtn_Click));
                
                RowHeight = RowHeight + 100;
                RowWidth = Convert.ToInt32(rng.Top) - 46;
                AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Open.png", "OpenBtn", RowHeight, RowWidth, 78, 78, ws, new ProgressForm.VoidDelegate(this.CmdOpenBtn_Click));      
                // The link buttons are 196 by 40, placed 16 points left of column P's left edge,
                // and each is raised above its cell's top by its own offset.
                rng = ws.get_Range("P13", null);
                RowHeight = Convert.ToInt32(rng.Left) - 16;
                RowWidth = Convert.ToInt32(rng.Top) - 53;
                AddControlImageButton(CommonData.braroMexFolder + "\\Images\\applicationupdate.png", "AppUpBtn", RowHeight, RowWidth, 196, 40, ws, new ProgressForm.VoidDelegate(this.CmdUpdateApplBtn_Click));

                rng = ws.get_Range("P16", null);
                RowHeight = Convert.ToInt32(rng.Left) - 16;
                RowWidth = Convert.ToInt32(rng.Top) - 54;
                AddControlImageButton(CommonData.braroMexFolder + "\\Images\\FAQ.png", "FAQBtn", RowHeight, RowWidth, 196, 40, ws, new ProgressForm.VoidDelegate(this.CmdFAQBtn_Click));

                rng = ws.get_Range("P19", null);
                RowHeight = Convert.ToInt32(rng.Left) - 16;
                RowWidth = Convert.ToInt32(rng.Top) - 57;
                AddControlImageButton(CommonData.braroMexFolder + "\\Images\\XBRL-errors.png", "XBRLerrorsBtn", RowHeight, RowWidth, 196, 40, ws, new ProgressForm.VoidDelegate(this.CmdXBRLErrorsBtn_Click));

                rng = ws.get_Range("P22", null);
                RowHeight = Convert.ToInt32(rng.Left) - 16;
                RowWidth = Convert.ToInt32(rng.Top) - 62;
                AddControlImageButton(CommonData.braroMexFolder + "\\Images\\NOEfiling.png", "NOEfilingBtn", RowHeight, RowWidth, 196, 40, ws, new ProgressForm.VoidDelegate(this.CmdNOEfilingBtn_Click));

                rng = ws.get_Range("P25", null);
                RowHeight = Convert.ToInt32(rng.Left) - 16;
                RowWidth = Convert.ToInt32(rng.Top) - 64;
                AddControlImageButton(CommonData.braroMexFolder + "\\Images\\bizfinxportal.png", "BizPortBtn", RowHeight, RowWidth, 196, 40, ws, new ProgressForm.VoidDelegate(this.CmdBizPortalBtn_Click));

                rng = ws.get_Range("P28", null);
                RowHeight = Convert.ToInt32(rng.Left) - 16;
                RowWidth = Convert.ToInt32(rng.Top) - 67;
                AddControlImageButton(CommonData.braroMexFolder + "\\Images\\userguide.png", "UserguideBtn", RowHeight, RowWidth, 196, 40, ws, new ProgressForm.VoidDelegate(this.CmdUserGuideBtn_Click));

                rng = ws.get_Range("P29", null);
                RowHeight = Convert.ToInt32(rng.Left) - 16;
                RowWidth = Convert.ToInt32(rng.Top) - 65; 
                AddControlImageButton(CommonData.braroMexFolder + "\\Images\\otheusefulinfo.png", "otheusefulinfoBtn", RowHeight, RowWidth, 196, 40, ws, new ProgressForm.VoidDelegate(this.CmdotheusefulinfoBtn_Click));
            }
            catch (System.Exception ex)
            {
                ApplicationLog.WriteLog(ex);
            }
            finally
            {
                Startup.LockAllSheets(ws.Name);
            }
        }

        private void ControlButton_Click(object sender, EventArgs e)
        {
            // Sends a PictureBox click to the handler for the same button name. Names not listed
            // here do nothing.
            Microsoft.Office.Tools.Excel.Controls.PictureBox cPicture = sender as Microsoft.Office.Tools.Excel.Controls.PictureBox;
            if (cPicture.Name == "IntroBtn")
            {
                CmdIntroductionBtn_Click();
            }
            else if (cPicture.Name == "OpenBtn")
            {
                CmdOpenBtn_Click();
            }
            else if (cPicture.Name == "AppUpBtn")
            {
                CmdUpdateApplBtn_Click();
            }
            else if (cPicture.Name == "FAQBtn")
            {
                CmdFAQBtn_Click();
            }
            else if (cPicture.Name == "XBRLerrorsBtn")
            {
                CmdXBRLErrorsBtn_Click();
            }
            else if (cPicture.Name == "NOEfilingBtn")
            {
                CmdNOEfilingBtn_Click();
            }
            else if (cPicture.Name == "BizPortBtn")
            {
                CmdBizPortalBtn_Click();
            }
            else if (cPicture.Name == "UserguideBtn")
            {
                CmdUserGuideBtn_Click();
            }
            else if (cPicture.Name == "otheusefulinfoBtn")
            {
                CmdotheusefulinfoBtn_Click();
            }
            else if (cPicture.Name == "Expand_FilingErrors")
            {
                ExpandErrors_FilingErrors_Click();
            }
            else if (cPicture.Name == "Collapse_FilingErrors")
            {
                CollapseErrors_FilingErrors_Click();
            }
            else if (cPicture.Name == "Expand_Steps")
            {
                ExpandSteps_FilingErrors_Click();
            }
            else if (cPicture.Name == "Collapse_Steps")
            {
                CollapseSteps_FilingErrors_Click();
            }
        }

        private void AddIntroErrorCollapseStepsCollapseButton(Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            // Each AddIntro*Button method draws one of the four Introduction states. It removes
            // the previous background and toggles, then adds the state's full-page picture: 1182
            // by 1867 at A1, sent to the back, and named Intro_Collapse whatever state it shows.
            // It adds the errors toggle 50 points right of and 328 points below A1, adds the steps
            // toggle below it, and records the state in IntroImageState. Here both panels are
            // collapsed, so both toggles are Expand buttons and the steps toggle is 40 points
            // lower.
            DeleteIntroductionShapes(ws, true);

            Microsoft.Office.Interop.Excel.Range rng = ws.get_Range("A1", null);
            int rngLeft = Convert.ToInt32(rng.Left);
            int rngTop = Convert.ToInt32(rng.Top);

            // The pictures are embedded rather than linked: msoFalse is the LinkToFile argument
            // and msoCTrue the SaveWithDocument argument.
            Microsoft.Office.Interop.Excel.Shape oShape = ws.Shapes.AddPicture(CommonData.braroMexFolder + "\\Images\\" + Intro_ErrorCollapse_StepsCollapse + ".png", Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoCTrue, rngLeft, rngTop, 1182, 1867);
            oShape.Name = "Intro_Collapse"; oShape.ZOrder(MsoZOrderCmd.msoSendToBack);

            rng = ws.get_Range("A1", null);
            rngLeft = Convert.ToInt32(rng.Left) + 50;
            rngTop = Convert.ToInt32(rng.Top) + 328;
            AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Expand_FilingErrors.png", "Expand_FilingErrors", rngLeft, rngTop, 530, 26, ws, new ProgressForm.VoidDelegate(this.ExpandErrors_FilingErrors_Click));

            rng = ws.get_Range("A1", null);
            rngLeft = Convert.ToInt32(rng.Left) + 50;
            rngTop = Convert.ToInt32(rng.Top) + 328;
            AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Expand_Steps.png", "Expand_Steps", rngLeft, rngTop + 40, 430, 25, ws, new ProgressForm.VoidDelegate(this.ExpandSteps_FilingErrors_Click));

            IntroImageState = Intro_ErrorCollapse_StepsCollapse;
        }

        private void AddIntroErrorCollapseStepsExpandButton(Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            // Errors collapsed, steps expanded: an Expand toggle for errors, with Collapse_Steps
            // 40 points below it.
            DeleteIntroductionShapes(ws, true);

            Microsoft.Office.Interop.Excel.Range rng = ws.get_Range("A1", null);
            int rngLeft = Convert.ToInt32(rng.Left);
            int rngTop = Convert.ToInt32(rng.Top);

            Microsoft.Office.Interop.Excel.Shape oShape = ws.Shapes.AddPicture(CommonData.braroMexFolder + "\\Images\\" + Intro_ErrorCollapse_StepsExpand + ".png", Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoCTrue, rngLeft, rngTop, 1182, 1867);
            oShape.Name = "Intro_Collapse"; oShape.ZOrder(MsoZOrderCmd.msoSendToBack);

            rng = ws.get_Range("A1", null);
            rngLeft = Convert.ToInt32(rng.Left) + 50;
            rngTop = Convert.ToInt32(rng.Top) + 328;
            AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Expand_FilingErrors.png", "Expand_FilingErrors", rngLeft, rngTop, 530, 26, ws, new ProgressForm.VoidDelegate(this.ExpandErrors_FilingErrors_Click));

            rng = ws.get_Range("A1", null);
            rngLeft = Convert.ToInt32(rng.Left) + 50;
            rngTop = Convert.ToInt32(rng.Top) + 328;
            AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Collapse_Steps.png", "Collapse_Steps", rngLeft, rngTop + 40, 430, 25, ws, new ProgressForm.VoidDelegate(this.CollapseSteps_FilingErrors_Click));

            IntroImageState = Intro_ErrorCollapse_StepsExpand;
        }

        private void AddIntroErrorExpandStepsCollapseButton(Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            // Errors expanded, steps collapsed: the errors toggle becomes Collapse_FilingErrors,
            // and the steps toggle moves to 225 points below it instead of 40.
            DeleteIntroductionShapes(ws, true);

            Microsoft.Office.Interop.Excel.Range rng = ws.get_Range("A1", null);
            int rngLeft = Convert.ToInt32(rng.Left);
            int rngTop = Convert.ToInt32(rng.Top);

            Microsoft.Office.Interop.Excel.Shape oShape = ws.Shapes.AddPicture(CommonData.braroMexFolder + "\\Images\\" + Intro_ErrorExpand_StepsCollapse + ".png", Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoCTrue, rngLeft, rngTop, 1182, 1867);
            oShape.Name = "Intro_Collapse"; oShape.ZOrder(MsoZOrderCmd.msoSendToBack);

            rng = ws.get_Range("A1", null);
            rngLeft = Convert.ToInt32(rng.Left) + 50;
            rngTop = Convert.ToInt32(rng.Top) + 328;
            AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Collapse_FilingErrors.png", "Collapse_FilingErrors", rngLeft, rngTop, 530, 26, ws, new ProgressForm.VoidDelegate(this.CollapseErrors_FilingErrors_Click));

            rng = ws.get_Range("A1", null);
            rngLeft = Convert.ToInt32(rng.Left) + 50;
            rngTop = Convert.ToInt32(rng.Top) + 328;
            AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Expand_Steps.png", "Expand_Steps", rngLeft, rngTop + 225, 430, 25, ws, new ProgressForm.VoidDelegate(this.ExpandSteps_FilingErrors_Click));

            IntroImageState = Intro_ErrorExpand_StepsCollapse;
        }

        private void AddIntroErrorExpandStepsExpandButton(Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            // Both panels expanded: both toggles are Collapse buttons, with the steps toggle 225
            // points below the errors toggle.
            DeleteIntroductionShapes(ws, true);

            Microsoft.Office.Interop.Excel.Range rng = ws.get_Range("A1", null);
            int rngLeft = Convert.ToInt32(rng.Left);
            int rngTop = Convert.ToInt32(rng.Top);

            Microsoft.Office.Interop.Excel.Shape oShape = ws.Shapes.AddPicture(CommonData.braroMexFolder + "\\Images\\" + Intro_ErrorExpand_StepsExpand + ".png", Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoCTrue, rngLeft, rngTop, 1182, 1867);
            oShape.Name = "Intro_Collapse"; oShape.ZOrder(MsoZOrderCmd.msoSendToBack);

            rng = ws.get_Range("A1", null);
            rngLeft = Convert.ToInt32(rng.Left) + 50;
            rngTop = Convert.ToInt32(rng.Top) + 328;
            AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Collapse_FilingErrors.png", "Collapse_FilingErrors", rngLeft, rngTop, 530, 26, ws, new ProgressForm.VoidDelegate(this.CollapseErrors_FilingErrors_Click));

            rng = ws.get_Range("A1", null);
            rngLeft = Convert.ToInt32(rng.Left) + 50;
            rngTop = Convert.ToInt32(rng.Top) + 328;
            AddControlImageButton(CommonData.braroMexFolder + "\\Images\\Collapse_Steps.png", "Collapse_Steps", rngLeft, rngTop + 225, 430, 25, ws, new ProgressForm.VoidDelegate(this.CollapseSteps_FilingErrors_Click));

            IntroImageState = Intro_ErrorExpand_StepsExpand;
        }

        #region Introduction sheet Button Clicks

        private void CmdIntroductionBtn_Click()
        {
            // Introduction handler. After the size reset and gate, and only when startup data has
            // been saved, it copies the current nature of report, restated flag, year statuses,
            // IPO status and taxonomy version into the CommonData "Prev" fields.
            // LoadScopingQuestionsOnStartup(false) runs in either case.
            Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "IntroBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = 78.00f;
                    oShape.Width = 78.00f;
                }
            }
            catch
            {
            }
            if (!(braroMex.braroMexCore.UI.UserControls.SwitchValidationUserControl.ToContinueFromSwitchViewValidationWindow())) return;

            if (CommonData.StartupDataSaved())
            {
                // Set previous startup values to currentvalues for scoping question
                CommonData._PrevNatureofReport = GetPlaceholderValue.GetNatureofReport();
                CommonData._PrevRestated = GetPlaceholderValue.GetRestatedStatus();
                CommonData._CurrentYear = GetPlaceholderValue.GetCurrentYearDatePrevStatus();
                CommonData._PreviousYear = GetPlaceholderValue.GetPreviousYearDatePrevStatus();

                ActionScopingQuestion sq = ActionScopingQuestion.GetInstance();

                CommonData._IsPrevIPOState = GetPlaceholderValue.GetIPOStatus();
                CommonData._PrevTaxonomyVersion = GetPlaceholderValue.GetTaxonomyVersion();
            }

            ActionApplicationLoad.LoadScopingQuestionsOnStartup(false);
        }

        private void ExpandSteps_FilingErrors_Click()
        {
            // Expanding the steps always results in errors collapsed with steps expanded, whatever
            // the errors panel showed before.
            try
            {
                Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.Sheets["Introduction"] as Microsoft.Office.Interop.Excel.Worksheet;
                Startup.UnlockAllSheets(ws.Name);

                AddIntroErrorCollapseStepsExpandButton(ws);

                Startup.LockAllSheets(ws.Name);
            }
            catch (System.Exception ex)
            {
                ApplicationLog.WriteLog(ex);
            }
        }

        private void ExpandErrors_FilingErrors_Click()
        {
            // Expanding the errors always results in errors expanded with steps collapsed,
            // whatever the steps panel showed before.
            try
            {
                Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.Sheets["Introduction"] as Microsoft.Office.Interop.Excel.Worksheet;
                Startup.UnlockAllSheets(ws.Name);

                AddIntroErrorExpandStepsCollapseButton(ws);

                Startup.LockAllSheets(ws.Name);
            }
            catch (System.Exception ex)
            {
                ApplicationLog.WriteLog(ex);
            }
        }

        private void CollapseSteps_FilingErrors_Click()
        {
            // Collapsing the steps keeps the errors panel as IntroImageState records it. In any
            // state other than the two tested here, nothing is redrawn.
            try
            {
                Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.Sheets["Introduction"] as Microsoft.Office.Interop.Excel.Worksheet;
                Startup.UnlockAllSheets(ws.Name);

                if (IntroImageState == Intro_ErrorCollapse_StepsExpand)
                {
                    AddIntroErrorCollapseStepsCollapseButton(ws);
                }
                else if (IntroImageState == Intro_ErrorExpand_StepsExpand)
                {
                    AddIntroErrorExpandStepsCollapseButton(ws);
                }

                Startup.LockAllSheets(ws.Name);
            }
            catch (System.Exception ex)
            {
                ApplicationLog.WriteLog(ex);
            }
        }

        private void CollapseErrors_FilingErrors_Click()
        {
            // Collapsing the errors keeps the steps panel as IntroImageState records it. In any
            // state other than the two tested here, nothing is redrawn.
            try
            {
                Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.Sheets["Introduction"] as Microsoft.Office.Interop.Excel.Worksheet;
                Startup.UnlockAllSheets(ws.Name);

                if (IntroImageState == Intro_ErrorExpand_StepsCollapse)
                {
                    AddIntroErrorCollapseStepsCollapseButton(ws);
                }
                else if (IntroImageState == Intro_ErrorExpand_StepsExpand)
                {
                    AddIntroErrorCollapseStepsExpandButton(ws);
                }

                Startup.LockAllSheets(ws.Name);
            }
            catch (System.Exception ex)
            {
                ApplicationLog.WriteLog(ex);
            }
        }

        private void CmdOpenBtn_Click()
        {
            // Open handler: shows message BP02_01_EM31 and stops when scoping answers or startup
            // data are already saved. Otherwise it shows the EditXbrlData instance returned by
            // GetActiveInstance.
            Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

			Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "OpenBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = 78.00f;
                    oShape.Width = 78.00f;
                }
            }
            catch
            {
            }
            if (!(braroMex.braroMexCore.UI.UserControls.SwitchValidationUserControl.ToContinueFromSwitchViewValidationWindow())) return;

            if (ActionScopingQuestion.GetInstance().IsScopingSavedDataExist() || CommonData.StartupDataSaved())
            {
                MsgBox.Show(MessageResource.BP02_01_EM31, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            
			EditXbrlData frmEditXbrlData = EditXbrlData.GetActiveInstance();
         
            frmEditXbrlData.Show();
        }

        private void CmdUpdateApplBtn_Click()
        {
            // Update handler: has no validation gate. It resets the button to 196 by 40 and runs
            // ActionUpdateChecker.CheckForUpdate.
            Microsoft.Office.Interop.Excel.Worksheet ws = null;
            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "AppUpBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = 40.00f;
                    oShape.Width = 196.00f;
                }
            }
            catch
            {
            }
            ActionUpdateChecker up = new ActionUpdateChecker();
            up.CheckForUpdate();
        }

        private void CmdBizPortalBtn_Click()
        {
            // The portal, useful-info, user-guide, FAQ, XBRL-errors and e-filing handlers share
            // one shape: reset the button to 196 by 40, then start a process whose FileName is
            // read from an appSettings key.
            Microsoft.Office.Interop.Excel.Worksheet ws = null;
            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "BizPortBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = 40.00f;
                    oShape.Width = 196.00f;
                }
            }
            catch
            {
            }
            System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
            myProcess.StartInfo = new ProcessStartInfo();
            myProcess.StartInfo.FileName = System.Configuration.ConfigurationManager.AppSettings["MiriNiaPortalURL"];
            myProcess.Start();
        }

        private void CmdotheusefulinfoBtn_Click()
        {
            Microsoft.Office.Interop.Excel.Worksheet ws = null;
            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "otheusefulinfoBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = 40.00f;
                    oShape.Width = 196.00f;
                }
            }
            catch
            {
            }
            System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
            myProcess.StartInfo = new ProcessStartInfo();
            myProcess.StartInfo.FileName = System.Configuration.ConfigurationManager.AppSettings["UsefulLinks"];
            myProcess.Start();
        }     

        private void CmdUserGuideBtn_Click()
        {
            Microsoft.Office.Interop.Excel.Worksheet ws = null;
            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "UserguideBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = 40.00f;
                    oShape.Width = 196.00f;
                }
            }
            catch
            {
            }
            System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
            myProcess.StartInfo = new ProcessStartInfo();
            myProcess.StartInfo.FileName = System.Configuration.ConfigurationManager.AppSettings["UserManual"];
            myProcess.Start();
        }
        
        private void CmdFAQBtn_Click()
        {
            Microsoft.Office.Interop.Excel.Worksheet ws = null;
            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {

                ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "FAQBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = 40.00f;
                    oShape.Width = 196.00f;
                }
            }
            catch
            {
            }
            System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
            myProcess.StartInfo = new ProcessStartInfo();
            myProcess.StartInfo.FileName = System.Configuration.ConfigurationManager.AppSettings["FAQLinks"];
            myProcess.Start();
        }

        private void CmdXBRLErrorsBtn_Click()
        {
            Microsoft.Office.Interop.Excel.Worksheet ws = null;
            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "XBRLerrorsBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = 40.00f;
                    oShape.Width = 196.00f;
                }
            }
            catch
            {
            }
            System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
            myProcess.StartInfo = new ProcessStartInfo();
            myProcess.StartInfo.FileName = System.Configuration.ConfigurationManager.AppSettings["XBRLErrors"];
            myProcess.Start();
        }

        private void CmdNOEfilingBtn_Click()
        {
            Microsoft.Office.Interop.Excel.Worksheet ws = null;
            Microsoft.Office.Interop.Excel.Shape oShape = null;
            try
            {
                ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;

                foreach (Microsoft.Office.Interop.Excel.Shape osp in ws.Shapes)
                {
                    if (osp.Name == "NOEfilingBtn")
                    {
                        oShape = osp;
                        break;
                    }
                }
                if (oShape != null)
                {
                    oShape.Height = 40.00f;
                    oShape.Width = 196.00f;
                }
            }
            catch
            {
            }
            System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
            myProcess.StartInfo = new ProcessStartInfo();
            myProcess.StartInfo.FileName = System.Configuration.ConfigurationManager.AppSettings["NOEfiling"];
            myProcess.Start();
        }

        #endregion

        #endregion

        #region WorkSheetTabActivate

        /// <summary>
        /// To autofit the rows of horizontal primary and domain placeholders
        /// </summary>
        /// <param name="currWs">Worksheet object</param>
        /// <param name="sht">Sheet object</param>
        public void AdjustSheetWidth(Microsoft.Office.Interop.Excel.Worksheet currWs, SheetDetails sht)
        {
            // Auto-fits row heights: for each layout, the row holding a horizontal primary or
            // domain placeholder is fitted to its content. Null layouts are skipped, and a null or
            // empty layout list returns at once.
            if (sht.Layouts == null || sht.Layouts.Count <= 0)
                return;

            for (int i = 0; i < sht.Layouts.Count; i++)
            {
                LayoutDetails lyt = sht.Layouts[i];
                if (lyt == null)
                    continue;

                Placeholder primary = lyt.GetPrecedencePlaceholder("#PRIM#");
                if (primary != null)
                {
                    if (lyt.IsPlaceholderHorizontal(primary))
                        currWs.get_Range(primary.StartCol + primary.StartRow, null).EntireRow.AutoFit();
                }

                Placeholder dom = lyt.GetPrecedencePlaceholder("#DOM#");
                if (dom != null)
                {
                    if (lyt.IsPlaceholderHorizontal(dom))
                        currWs.get_Range(dom.StartCol + dom.StartRow, null).EntireRow.AutoFit();
                }
            }
        }

        #endregion

    }
}
