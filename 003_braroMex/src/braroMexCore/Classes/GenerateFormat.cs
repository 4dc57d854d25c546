/*
 * Applies Excel formatting, data validation and cell formulas to a project's data-entry
 * worksheets, driven by the sheet and layout definitions and by the data type of each taxonomy
 * element. Format walks every layout of one sheet. For each layout it recolours placeholder and
 * split areas and adds date comments. It then resolves each primary element's type, from the
 * taxonomy first and from the new-element store when the taxonomy has no match, and hands the
 * target range to FormatPrimaryRange, which sets locking, colours, number format and validation
 * for that type. After the layouts, Format calls WriteDateFormulaToAllSheets and
 * WriteUnitScaleForSheets, which turn "Current Year", "Previous Year" and "Unit - Scale" labels
 * into formulas. FormatCell repeats the type lookup for a single cell, and InsertImanges adds two
 * pictures and a hyperlink.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.Text.RegularExpressions;
using braroMex.Classes;
using XPPanel.Classes;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Only txm is kept for the life of the object; st, shtbl and sht are overwritten with fresh
    /// instances inside the public methods before they are used.
    /// </summary>
    class GenerateFormat
    {
        /// <summary>
        /// One taxonomy lookup object, shared by Format, FormatCell and WriteDateFormulaToAllSheets
        /// for every element-by-href query.
        /// </summary>
        TaxonomyManaging txm = new TaxonomyManaging();
        /// <summary>
        /// Assigned only in InsertImanges, from the worksheet name.
        /// </summary>
        SheetDetails sht = null;
        /// <summary>
        /// Replaced with a new Startup in Format, WriteDateFormulaToAllSheets and InsertImanges, so
        /// no unlock or lock state is carried between calls through this field.
        /// </summary>
        Startup st = null;
        /// <summary>
        /// Replaced in Format, WriteDateFormulaToAllSheets and WriteUnitScaleForSheets before each
        /// GetSheetDetails call.
        /// </summary>
        SheetEditorBL shtbl = null;

        #region AUTO-GENERATE EXCEL FORMATING - v4
        /// <summary>
        /// Formats one worksheet in place. The sheets are unlocked before any guard is checked, so
        /// a sheet is left unlocked even when the method returns early. The method returns without
        /// changes for names in the locked list, for non-iFile sheets, for the configured startup
        /// sheet and for inactive sheets. It does not relock anything at the end.
        /// </summary>
        public void Format(Worksheet ws)
        {
            List<string> colDropDownList = null;

            // The unlock must come before any range edit below, because Locked, Validation and
            // Value2 changes on a protected sheet would fail.
            st = new Startup();

            //=====LOCK AND UNLOCK WORKSHEETS
            st.UnlockAllSheets(ws.Name);            

            shtbl = new SheetEditorBL();

            // The sheet name is upper-cased before the lookup, so the locked-name list has to hold
            // upper-case names for a match.
            if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper()))
                return;
            if (!SheetEditorBL.IsiFileSheet(ws.Name))
                return ;

            if (CommonData._PROJECTCONFIG.StartupSheet == ws.Name)
                return ;            

            // The loaded details carry the layouts and placeholders that drive every step below;
            // IsActive false stops all formatting of the sheet.
            SheetDetails shtDetails = shtbl.GetSheetDetails(ws.Name, true, true);
            if (!shtDetails.IsActive)
                return ;

            colDropDownList = new List<string>();
            // The sheet is selected before its ranges are edited; InsertImanges does the same
            // before adding shapes.
            ws.Select(Type.Missing);
           
            //Set Global Extended Link Name to be used in other files.
            CommonData.ExtLinkName = shtDetails.ExtendedLink;

            // Layouts are processed one at a time and independently. The index i is kept because
            // the horizontal branch reads shtDetails.Layouts[i] again to find the #PRIM#
            // placeholder.
            for (int i = 0; i < shtDetails.Layouts.Count; i++)
            {
                LayoutDetails lyt = shtDetails.Layouts[i];

                string shtLayoutHref = lyt.LayoutAbsPrHref;
                string leftPriElmCol = lyt.GetLeftPrimaryCol();
                string leftDomElmCol = lyt.GetLeftDomainCol();
                int topPriElmRow = lyt.GetTopPrimaryRow();
                int topDomElmRow = lyt.GetTopDomainRow();

                #region ==COLOR EXTNDED/DYNAMIC DOMAIN PLACEHOLDERS
                // Cell addresses throughout are built by joining a column letter and a row number,
                // so StartCol "B" with StartRow 5 gives "B5". Extended and dynamic domain
                // placeholders get black text, and serial placeholders are left-aligned.
                foreach (Placeholder plc in lyt.Placeholders)
                {
                    if (plc.PlaceholderId == "#EXTDOM#" || plc.PlaceholderId == "#DYNDOM#")
                    {
                        ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow).Font.ColorIndex = ExcelColor2003.Black;
                    }

                    if (plc.PlaceholderId == "#SERIAL#")
                    {
                        ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow).HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    }
                }

                #endregion

                #region ==COLOR SPLIT SECTIONS
                // Four strips around the layout body get palette font colour 2 and shrink-to-fit.
                // This first strip runs from the actual start cell down to the actual end row,
                // across to the reference column.
                Range oRng = ws.get_Range(lyt.GetActualStartCol() + lyt.GetActualStartRow(), lyt.GetReferenceCol() + lyt.GetActualEndRow());
                oRng.Font.ColorIndex = 2;
                oRng.ShrinkToFit = true;

                // Second strip: from the actual start cell across to the actual end column, down
                // to the reference row.
                oRng = ws.get_Range(lyt.GetActualStartCol() + lyt.GetActualStartRow(), lyt.GetActualEndCol() + lyt.GetReferenceRow());
                oRng.Font.ColorIndex = 2;
                oRng.ShrinkToFit = true;

                // Third strip: every row below the layout's EndRow, down to the actual end row,
                // across the full actual width.
                oRng = ws.get_Range(lyt.GetActualStartCol() + (lyt.EndRow + 1), lyt.GetActualEndCol() + lyt.GetActualEndRow());
                oRng.Font.ColorIndex = 2;
                oRng.ShrinkToFit = true;

                // Fourth strip: every column to the right of EndCol. The next column is found by
                // taking Asc of EndCol, adding one and converting back with Chr, so with this
                // arithmetic an EndCol of "F" starts the strip at "G".
                oRng = ws.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(lyt.EndCol) + 1) + lyt.GetActualStartRow(), lyt.GetActualEndCol() + lyt.GetActualEndRow());
                oRng.Font.ColorIndex = 2;
                oRng.ShrinkToFit = true;
                #endregion

                #region ==CLEAR EXISTING COMMENTS AND FORMAT DATES-TEDATE
                // Every cell inside a start-date, end-date, global start-date or global end-date
                // placeholder is visited one by one, across all its rows and columns, and gets a
                // date-format comment.
                foreach (Placeholder plc in lyt.Placeholders)
                {
                    if (plc.PlaceholderId == "#STDT#" || plc.PlaceholderId == "#ENDT#" || plc.PlaceholderId == "#GLSTDT#" || plc.PlaceholderId == "#GLENDT#")
                    {
                        for (int r = plc.StartRow; r <= plc.EndRow; r++)
                        {
                            for (int col = ExtensionMethods.Asc(plc.StartCol); col <= ExtensionMethods.Asc(plc.EndCol); col++)
                            {
                                Range dateRange = ws.get_Range(ExtensionMethods.Chr(col) + r, Type.Missing);
                                // The existing comment is removed first, so the date-format
                                // comment replaces it rather than being added to a cell that
                                // already carries one.
                                dateRange.ClearComments();
                                CommentData.AddDateFormatComment(ref dateRange);
                            }
                        }
                    }
                }
                #endregion
                
                #region ==PLACEHOLDER AND TAXONOMY VALIDATION
                // The #PRIM# placeholder chosen by precedence decides the orientation below:
                // vertical means one element per row, otherwise one element per column.
                Placeholder elePlaceholder = lyt.GetPrecedencePlaceholder("#PRIM#");

                // In a tuple layout each table column names its element in the tuple relation row,
                // and only the first table row of that column is formatted.
                if (lyt.isTupleLayout())
                {
                    int StartCol = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol);
                    int EndCol = ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol);
                    for (int j = StartCol; j <= EndCol; j++)
                    {
                        TaxonomyLoader.XsdElement ele = null;
                        // The cell text is split at colons and only the last part is kept as the
                        // href, so a cell reading "pfx:Elem" is looked up as "Elem".
                        string eleHrefInCell = ((Range)ws.get_Range(ExtensionMethods.Chr(j) + lyt.GetTupleRelationRow())).Value2.ToNullString();
                        var parts = Regex.Split(eleHrefInCell, ":");
                        string eleHref = parts.Last();

                        // Columns whose href the taxonomy does not know are skipped; tuple columns
                        // are not checked against the new-element store.
                        ele = txm.GetElementDetailByHref(eleHref);

                        if(ele != null)
                        {
                            string type = ele.Type;

                            SimpleRestriction sr = null;
                            // Types that are not built-in XBRL types are looked up as simple
                            // restrictions. These supply enumerations and length limits to
                            // FormatPrimaryRange.
                            if(type != null)
                            {
                                if(!TaxonomyLoader.XbrlType.IsKnownXbrlType(type))
                                {
                                    // The type is split at colons: the last part is the local type
                                    // name, and the remaining parts, rejoined with colons, form
                                    // the namespace. For "urn:x:codeType" the name is "codeType"
                                    // and the namespace is "urn:x".
                                    string[] arrType = type.Split(':');
                                    string sType = arrType[arrType.Length - 1];
                                    string ns = "";
                                    for (int p = 0; p < arrType.Length - 1; p++)
                                    {
                                        if (p == 0)
                                            ns = arrType[p];
                                        else
                                            ns = ns + ":" + arrType[p];
                                    }

                                    // type is passed by ref, so this call can replace it. The
                                    // value left in type afterwards is the one FormatPrimaryRange
                                    // matches against.
                                    sr = TaxonomyLoader.XbrlType.GetSimpleRestrictionForType(sType, ns, ref type);
                                }
                            }

                            // The column is widened to 40 characters before formatting so the
                            // tuple entry cell is readable.
                            Range cellRange = ws.get_Range(ExtensionMethods.Chr(j) + lyt.TablePlaceholder.StartRow, Type.Missing);
                            cellRange.ColumnWidth = 40;

                            // Tuple cells are always formatted as non-abstract and with isVertical
                            // false.
                            FormatPrimaryRange(eleHref, type, false, sr, ref cellRange, false, shtDetails.ExtendedLink);
                        }
                    }
                }
                else
                {
                    // In the non-tuple case the precedence #PRIM# placeholder's orientation picks
                    // which loop runs.
                    bool isVertical = lyt.IsPlaceholderVertical(elePlaceholder);

                    if (isVertical)
                    {
                        // Vertical case: each row of the table placeholder carries one element,
                        // and the row is formatted across the table's columns. Rows hidden in
                        // Excel are skipped.
                        for (int j = lyt.TablePlaceholder.StartRow; j <= lyt.TablePlaceholder.EndRow; j++)
                        {
                            Range oEle = ws.get_Range(lyt.TablePlaceholder.StartCol + j, Type.Missing);

                            if (System.Convert.ToBoolean(oEle.EntireRow.Hidden))
                                continue;

                            Range rng = ws.get_Range(lyt.TablePlaceholder.StartCol + j, lyt.TablePlaceholder.StartCol + j);
                            // The element is resolved from the row's first table cell through the
                            // layout. A null result, such as for a row with no element, skips the
                            // row.
                            PrimaryElement oPrmEle = GetPlaceholderValue.GetPrimaryElementForCell(lyt.TablePlaceholder.StartCol, j, ref ws, ref lyt, elePlaceholder);
                            if (oPrmEle == null)
                            {
                                continue;
                            }

                            string eleHref = oPrmEle.ElHref;

                            TaxonomyLoader.XsdElement ele = null;
                            string type = "";
                            bool isAbstractEle = false;

                            // The taxonomy is searched first. When it has no match, the element is
                            // read from the new-element store, and its data type and ElType decide
                            // the outcome.
                            ele = txm.GetElementDetailByHref(oPrmEle.ElHref);
                            if (ele != null)
                            {
                                type = ele.Type;
                                isAbstractEle = ele.IsAbstract;
                            }
                            else
                            {
                                NewElementRep rep = new NewElementRep();
                                NewElement oNwELe = rep.GetNewElementDetailsByHref(eleHref);
                                type = oNwELe.DataType;

                                //Check for a primary item, if not primary; it is an abstract element.
                                if (oNwELe.ElType != "PrimaryElement")
                                    isAbstractEle = true;
                            }

                            // Same type split and restriction lookup as in the tuple branch; sr
                            // stays null for built-in types or a null type.
                            SimpleRestriction sr = null;
                            if (type != null)
                            {
                                if (!TaxonomyLoader.XbrlType.IsKnownXbrlType(type))
                                {
                                    string[] arrType = type.Split(':');
                                    string sType = arrType[arrType.Length - 1];
                                    string ns = "";
                                    for (int p = 0; p < arrType.Length - 1; p++)
                                    {
                                        if (p == 0)
                                            ns = arrType[p];
                                        else
                                            ns = ns + ":" + arrType[p];
                                    }

                                    sr = TaxonomyLoader.XbrlType.GetSimpleRestrictionForType(sType, ns, ref type);
                                }
                            }

                            Range cellRange = null;
                            // An abstract element's range is widened to start at the layout's own
                            // StartCol, so its label columns are included. A concrete element
                            // covers only the table columns.
                            if (isAbstractEle)
                            {
                                cellRange = ws.get_Range(lyt.StartCol + j, lyt.TablePlaceholder.EndCol + j);
                            }
                            else
                                cellRange = ws.get_Range(lyt.TablePlaceholder.StartCol + j, lyt.TablePlaceholder.EndCol + j);

                            // FormatPrimaryRange runs first, and the abstract shading below is
                            // applied afterwards so that it overrides the interior colour set
                            // there.
                            FormatPrimaryRange(eleHref, type, isAbstractEle, sr, ref cellRange, isVertical, shtDetails.ExtendedLink);

                            // For abstract rows the table cells get a grey-25 pattern, and then
                            // the whole widened row span gets the Gray25 fill colour. The pattern
                            // is kept because only ColorIndex is changed in the second step.
                            if (isAbstractEle)
                            {
                                cellRange = ws.get_Range(lyt.TablePlaceholder.StartCol + j, lyt.TablePlaceholder.EndCol + j);
                                cellRange.Interior.Pattern = XlPattern.xlPatternGray25;

                                cellRange = ws.get_Range(lyt.StartCol + j, lyt.TablePlaceholder.EndCol + j);
                                cellRange.Interior.ColorIndex = ExcelColor2003.Gray25;
                            }
                        }
                    }
                    else
                    {
                        // Horizontal case: each table column carries one element, read from the
                        // first table row, and the whole column down to EndRow is formatted.
                        // Columns hidden in Excel are skipped.
                        for (int j = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); j <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); j++)
                        {
                            Range oEle = ws.get_Range(ExtensionMethods.Chr(j) + lyt.TablePlaceholder.StartRow, Type.Missing);
                            if (System.Convert.ToBoolean(oEle.EntireColumn.Hidden))
                                continue;

                            Range rng = ws.get_Range(ExtensionMethods.Chr(j) + lyt.TablePlaceholder.StartRow, ExtensionMethods.Chr(j) + lyt.TablePlaceholder.StartRow);
                            // The element cell is the column's letter at the table's StartRow; the
                            // column index is converted back to a letter with Chr.
                            PrimaryElement oPrmEle = GetPlaceholderValue.GetPrimaryElementForCell(ExtensionMethods.Chr(j), lyt.TablePlaceholder.StartRow, ref ws, ref lyt, elePlaceholder);
                            if (oPrmEle == null)
                            {
                                continue;
                            }

                            string eleHref = oPrmEle.ElHref;

                            TaxonomyLoader.XsdElement ele = null;
                            string type = "";
                            bool isAbstractEle = false;

                            // Same two-source type lookup as in the vertical branch.
                            ele = txm.GetElementDetailByHref(oPrmEle.ElHref);
                            if (ele != null)
                            {
                                type = ele.Type;
                                isAbstractEle = ele.IsAbstract;
                            }
                            else
                            {
                                NewElementRep rep = new NewElementRep();
                                NewElement oNwELe = rep.GetNewElementDetailsByHref(eleHref);
                                type = oNwELe.DataType;

                                //Check for a primary item, if not primary; it is an abstract element.
                                if (oNwELe.ElType != "PrimaryElement")
                                    isAbstractEle = true;
                            }

                            SimpleRestriction sr = null;
                            if (type != null)
                            {
                                if (!TaxonomyLoader.XbrlType.IsKnownXbrlType(type))
                                {
                                    string[] arrType = type.Split(':');
                                    string sType = arrType[arrType.Length - 1];
                                    string ns = "";
                                    for (int p = 0; p < arrType.Length - 1; p++)
                                    {
                                        if (p == 0)
                                            ns = arrType[p];
                                        else
                                            ns = ns + ":" + arrType[p];
                                    }

                                    sr = TaxonomyLoader.XbrlType.GetSimpleRestrictionForType(sType, ns, ref type);
                                }
                            }

                            // The whole column of the table, from StartRow to EndRow, gets one
                            // format. Unlike the vertical branch, abstract elements are not
                            // widened here.
                            Range cellRng = ws.get_Range(ExtensionMethods.Chr(j) + lyt.TablePlaceholder.StartRow, ExtensionMethods.Chr(j) + lyt.TablePlaceholder.EndRow);

                            FormatPrimaryRange(eleHref, type, isAbstractEle, sr, ref cellRng, isVertical, shtDetails.ExtendedLink);

                            // The first placeholder with id #PRIM# in list order is used here, not
                            // the precedence one. The layout must contain one, because
                            // primPlaceholder is dereferenced without a null test.
                            Placeholder primPlaceholder = null;
                            foreach (Placeholder refPlc in shtDetails.Layouts[i].Placeholders)
                            {
                                if (refPlc.PlaceholderId == "#PRIM#")
                                {
                                    primPlaceholder = refPlc;
                                    break;
                                }
                            }

                            // Only the first row of the #PRIM# placeholder, across its columns, is
                            // coloured pale blue. This is repeated for every visible column of the
                            // table.
                            Range cellRange = ws.get_Range(primPlaceholder.StartCol + primPlaceholder.StartRow, primPlaceholder.EndCol + primPlaceholder.StartRow);
                            cellRange.Interior.ColorIndex = ExcelColor2003.PaleBlue;
                        }
                    }
                }
                #endregion
            }


            //=====WRITE DATE FORMULA TO ALL SHEETS
            WriteDateFormulaToAllSheets(ws);

            //=====WRITE UNIT-SCALE VALUE
            WriteUnitScaleForSheets(ws);
        }
        #endregion

        #region Format Single Cell
        /// <summary>
        /// Formats a single cell using the same type rules as Format. The layout holding the cell
        /// is looked up first, and that layout's table placeholder is used as the element
        /// placeholder. Only the one cell is changed, and an empty extended-link name is passed.
        /// The method returns silently when the sheet has no layouts, the cell is in no layout, the
        /// layout has no table placeholder, the row is hidden, or no element resolves. It does not
        /// unlock the sheet.
        /// </summary>
        public void FormatCell(string col, int row, Worksheet ws)
        {
            string strCol = col;

            LayoutEditorBL lytbl = new LayoutEditorBL();
            // Layouts are read from the sheet by name; a null or empty list ends the call.
            List<LayoutDetails> allLayouts = lytbl.GetLayoutDetailsFromSheet(ws.Name, true);

            if (allLayouts == null || allLayouts.Count == 0)
                return;

            // GetLayoutForCell picks the layout containing the given column letter and row from
            // the loaded list.
            LayoutDetails layout = lytbl.GetLayoutForCell(strCol,row,ref allLayouts);

            if (layout == null)
                return;

            Placeholder thisPlc = layout.TablePlaceholder;
            if (thisPlc == null)
                return ;
            

            // Only a hidden row is checked here; a hidden column does not stop the formatting.
            Range oEle = ws.get_Range(strCol + row, Type.Missing);
            if (System.Convert.ToBoolean(oEle.EntireRow.Hidden))
                return;

            bool isVertical = layout.IsPlaceholderVertical(thisPlc);

            // Unlike Format, the table placeholder rather than the precedence #PRIM# placeholder
            // is passed to the element lookup.
            PrimaryElement oPrmEle = GetPlaceholderValue.GetPrimaryElementForCell(strCol, row, ref ws, ref layout, thisPlc); 
            if (oPrmEle == null)
            {
                return;
            }

            string eleHref = oPrmEle.ElHref;

            TaxonomyLoader.XsdElement ele = null;
            string type = "";
            bool isAbstractEle = false;

            // Taxonomy first, then the new-element store, with a non-"PrimaryElement" ElType
            // treated as abstract.
            ele = txm.GetElementDetailByHref(oPrmEle.ElHref);
            if (ele != null)
            {
                type = ele.Type;
                isAbstractEle = ele.IsAbstract;
            }
            else
            {
                NewElementRep rep = new NewElementRep();
                NewElement oNwELe = rep.GetNewElementDetailsByHref(eleHref);
                type = oNwELe.DataType;

                //Check for a primary item, if not primary; it is an abstract element.
                if (oNwELe.ElType != "PrimaryElement")
                    isAbstractEle = true;
            }

            SimpleRestriction sr = null;
            // The null test and the built-in test are combined here, but the split is the same as
            // in Format: for "urn:x:codeType" the namespace is "urn:x" and the name is "codeType".
            if (type != null && !TaxonomyLoader.XbrlType.IsKnownXbrlType(type))
            {
                string[] arrType = type.Split(':');
                string sType = arrType[arrType.Length - 1];
                string ns = "";
                for (int p = 0; p < arrType.Length - 1; p++)
                {
                    if (p == 0)
                        ns = arrType[p];
                    else
                        ns = ns + ":" + arrType[p];
                }

                sr = TaxonomyLoader.XbrlType.GetSimpleRestrictionForType(sType, ns, ref type);
            }

            // Even an abstract element formats only this one cell; the widening to the layout's
            // StartCol is done only in Format.
            FormatPrimaryRange(eleHref, type, isAbstractEle, sr, ref oEle, isVertical, "");
        }
        #endregion

        #region Format Primary Element Range
        /// <summary>
        /// Applies the format for one element's range according to its data type. Abstract elements
        /// are locked with no validation. An enumeration restriction wins over every data type and
        /// returns early with a dropdown. Otherwise date, numeric, string-like and boolean types
        /// each get their own format, and any other type gets only dotted borders.
        /// </summary>
        private void FormatPrimaryRange(string prHref, string dataType, bool isAbs, SimpleRestriction sr, ref Range oRng, bool isVertical, string extLinkName)
        {
            // Existing validation is removed first, because the branches below call
            // Validation.Add, which does not succeed on a range that already has validation.
            oRng.Validation.Delete();

            // Abstract ranges are locked against entry, filled with palette colour 2 and given
            // dotted borders; no validation is added.
            if (isAbs)
            {
                oRng.Locked = true;
                oRng.Interior.ColorIndex = 2;
                oRng.Borders.LineStyle = XlLineStyle.xlDot;
            }
            else
            {
                oRng.Borders.LineStyle = XlLineStyle.xlDot;

                int length = 0, minLength = 0, maxLength = 0;
                string valStr;

                // A restriction with at least one enumeration value becomes a dropdown no matter
                // what dataType says, and the method returns before the type branches.
                if (null != sr)
                {
                    if (sr.Enumerations != null && sr.Enumerations.Count > 0)
                    {
                        //For Element With Explicit Type and Possible Values in Enumerations

                        oRng.Locked = false;
                        oRng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                        oRng.Interior.ColorIndex = 36;
                        oRng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                        oRng.Interior.PatternColorIndex = 15;
                        oRng.NumberFormat = "General";
                        oRng.WrapText = true;

                        // The enumeration values are joined with commas to form the list source,
                        // so values "A" and "B" give "A,B". Excel then offers them in the cell
                        // dropdown.
                        valStr = string.Join(",", sr.Enumerations.ToArray());
                        oRng.Validation.Add(Microsoft.Office.Interop.Excel.XlDVType.xlValidateList, Microsoft.Office.Interop.Excel.XlDVAlertStyle.xlValidAlertStop, Type.Missing, valStr, Type.Missing);
                        oRng.Validation.IgnoreBlank = true;
                        oRng.Validation.InCellDropdown = true;
                        oRng.Validation.ErrorTitle = "Input Error";
                        oRng.Validation.ErrorMessage = "Please enter a valid value from dropdown";
                        oRng.Validation.ShowError = true;
                        return;
                    }

                    // Each length limit is cast to int, and 0 means no limit below. A facet whose
                    // value is 0 therefore adds no validation.
                    if (sr.Length.HasValue)
                    {
                        length = (int)sr.Length.Value;
                    }

                    if (sr.MinLength.HasValue)
                    {
                        minLength = (int)sr.MinLength.Value;
                    }

                    if (sr.MaxLength.HasValue)
                    {
                        maxLength = (int)sr.MaxLength.Value;
                    }
                }

                // Date and datetime cells are set to text format "@" so Excel keeps the typed
                // entry as text instead of converting it to a date serial. A date-format comment
                // shows the expected form.
                if (dataType == "http://www.xbrl.org/2003/instance:dateItemType" ||
                    dataType == "http://www.xbrl.org/2003/instance:datetimeItemType")
                {

                    oRng.Locked = false;
                    oRng.NumberFormat = "@";
                    oRng.WrapText = true;
                    oRng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    oRng.Font.Bold = false;
                    oRng.Interior.ColorIndex = 2;
                    oRng.Interior.Pattern = XlPattern.xlPatternSolid;

                    CommentData.AddDateFormatComment(ref oRng);
                }
                else if (dataType == "http://www.xbrl.org/2003/instance:decimalItemType" ||
                    dataType == "http://www.xbrl.org/2003/instance:monetaryItemType" ||
                    dataType == "http://www.xbrl.org/dtr/type/numeric:percentItemType" ||
                    dataType == "http://www.xbrl.org/dtr/type/numeric:perShareItemType" ||
                    dataType == "http://www.xbrl.org/2003/instance:pureItemType" ||
                    dataType == "http://www.xbrl.org/2003/instance:sharesItemType")
                {

                    // Percent cells show two decimals as a percentage; every other numeric type
                    // uses a thousands separator with two decimals.
                    oRng.Locked = false;
                    if (dataType == "http://www.xbrl.org/dtr/type/numeric:percentItemType")
                        oRng.NumberFormat = "0.00%";
                    else
                        oRng.NumberFormat = "#,##0.00";
                    oRng.Font.Bold = false;
                    oRng.HorizontalAlignment = XlHAlign.xlHAlignRight;
                    oRng.Interior.Pattern = XlPattern.xlPatternSolid;
                    oRng.Interior.ColorIndex = 2;

                    //Add New Validation for Decimal data Type
                    oRng.Validation.Add(XlDVType.xlValidateDecimal, Microsoft.Office.Interop.Excel.XlDVAlertStyle.xlValidAlertStop, Microsoft.Office.Interop.Excel.XlFormatConditionOperator.xlBetween, "-99999999999999999", "99999999999999999");
                    oRng.Validation.IgnoreBlank = true;
                    oRng.Validation.InCellDropdown = true;
                    oRng.Validation.ErrorTitle = "Input Error";
                    oRng.Validation.ErrorMessage = "Please enter a numeric value between -99999999999999999 and 99999999999999999";
                    oRng.Validation.ShowError = true;

                    // Monetary items get no unit or scale comment. Shares get "SHARES", per-share
                    // gets "PER SHARE", and decimal, percent and pure items get "PURE". All of
                    // these non-monetary items get the scale "Actuals".
                    if (dataType != "http://www.xbrl.org/2003/instance:monetaryItemType")
                    {
                        if (dataType == "http://www.xbrl.org/2003/instance:sharesItemType")
                        {
                            CommentData.SetUnit(ref oRng, "SHARES");
                        }
                        else if (dataType == "http://www.xbrl.org/dtr/type/numeric:perShareItemType")
                        {
                            CommentData.SetUnit(ref oRng, "PER SHARE");
                        }
                        else
                        {
                            CommentData.SetUnit(ref oRng, "PURE");
                        }

                        CommentData.SetScale(ref oRng, "Actuals");
                    }
                }
                else if (dataType == "http://www.xbrl.org/2003/instance:stringItemType" ||
                    dataType == "http://www.xbrl.org/dtr/type/non-numeric:textBlockItemType" ||
                    dataType == "http://www.xbrl.org/dtr/type/non-numeric:xmlItemType" ||
                    dataType == "http://www.xbrl.org/dtr/type/non-numeric:xmlNodesItemType" ||
                    dataType == "http://www.xbrl.org/2003/instance:tokenItemType")
                {

                    // String, text-block, XML, XML-nodes and token items are unlocked with General
                    // format and wrapped text.
                    oRng.Locked = false;
                    oRng.NumberFormat = "General";
                    oRng.WrapText = true;

                    oRng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    oRng.Font.Bold = false;
                    // Text-block and XML items are filled with the text "Add Text Block", centred
                    // and locked again, so the cell cannot be typed into directly on a protected
                    // sheet.
                    if (dataType == "http://www.xbrl.org/dtr/type/non-numeric:textBlockItemType" || dataType == "http://www.xbrl.org/dtr/type/non-numeric:xmlItemType" || dataType == "http://www.xbrl.org/dtr/type/non-numeric:xmlNodesItemType")
                    {
                        oRng.Interior.ColorIndex = 2;
                        oRng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                        oRng.Interior.PatternColorIndex = 15;

                        oRng.Value2 = "Add Text Block";
                        oRng.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                        oRng.VerticalAlignment = XlVAlign.xlVAlignCenter;
                        oRng.Locked = true;
                    }
                    else
                    {
                        // Plain string and token items keep an editable cell with a light diagonal
                        // pattern.
                        oRng.Interior.ColorIndex = 2;

                        oRng.Interior.Pattern = XlPattern.xlPatternLightUp;
                        oRng.Interior.PatternColorIndex = 15;
                    }

                    // An exact length restriction becomes a text-length equal validation; for a
                    // Length of 3, only entries of exactly three characters pass.
                    if (length != 0)
                    {
                        //Validate for Length

                        oRng.Validation.Add(Microsoft.Office.Interop.Excel.XlDVType.xlValidateTextLength, Microsoft.Office.Interop.Excel.XlDVAlertStyle.xlValidAlertStop, Microsoft.Office.Interop.Excel.XlFormatConditionOperator.xlEqual, length);
                        oRng.Validation.IgnoreBlank = true;
                        oRng.Validation.InCellDropdown = true;
                        oRng.Validation.ErrorTitle = "Input Error";
                        oRng.Validation.ErrorMessage = "Please enter value with length =" + length;
                        oRng.Validation.ShowError = true;
                    }

                    // Min and max lengths select one of three validations: minimum only, maximum
                    // only, or both as a range. When both are 0, none of them is added.
                    if (minLength != 0 && maxLength == 0)
                    {
                        //Validate for Min Length only

                        oRng.Validation.Add(Microsoft.Office.Interop.Excel.XlDVType.xlValidateTextLength, Microsoft.Office.Interop.Excel.XlDVAlertStyle.xlValidAlertStop, Microsoft.Office.Interop.Excel.XlFormatConditionOperator.xlGreaterEqual, minLength);
                        oRng.Validation.IgnoreBlank = true;
                        oRng.Validation.InCellDropdown = true;
                        oRng.Validation.ErrorTitle = "Input Error";
                        oRng.Validation.ErrorMessage = "Please enter value with minimum length =" + minLength;
                        oRng.Validation.ShowError = true;
                    }
                    else if (minLength == 0 && maxLength != 0)
                    {
                        //Validate for Max Length only

                        oRng.Validation.Add(Microsoft.Office.Interop.Excel.XlDVType.xlValidateTextLength, Microsoft.Office.Interop.Excel.XlDVAlertStyle.xlValidAlertStop, Microsoft.Office.Interop.Excel.XlFormatConditionOperator.xlLessEqual, maxLength);
                        oRng.Validation.IgnoreBlank = true;
                        oRng.Validation.InCellDropdown = true;
                        oRng.Validation.ErrorTitle = "Input Error";
                        oRng.Validation.ErrorMessage = "Please enter value with maximum length =" + maxLength;
                        oRng.Validation.ShowError = true;
                    }
                    else if (minLength != 0 && maxLength != 0)
                    {
                        //Validate for Min and Max Length

                        oRng.Validation.Add(Microsoft.Office.Interop.Excel.XlDVType.xlValidateTextLength, Microsoft.Office.Interop.Excel.XlDVAlertStyle.xlValidAlertStop, Microsoft.Office.Interop.Excel.XlFormatConditionOperator.xlBetween, minLength, maxLength);
                        oRng.Validation.IgnoreBlank = true;
                        oRng.Validation.InCellDropdown = true;
                        oRng.Validation.ErrorTitle = "Input Error";
                        oRng.Validation.ErrorMessage = "Please enter value with length between " + minLength + " and " + maxLength;
                        oRng.Validation.ShowError = true;
                    }

                }

                else if (dataType == "http://www.xbrl.org/2003/instance:booleanItemType")
                {
                    // Boolean items are unlocked and restricted to a two-entry dropdown of YES and
                    // NO.
                    oRng.Locked = false;
                    oRng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    oRng.Interior.ColorIndex = 36;
                    oRng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                    oRng.Interior.PatternColorIndex = 15;
                    oRng.NumberFormat = "General";
                    oRng.WrapText = true;

                    valStr = "YES,NO";
                    oRng.Validation.Add(Microsoft.Office.Interop.Excel.XlDVType.xlValidateList, Microsoft.Office.Interop.Excel.XlDVAlertStyle.xlValidAlertStop, Type.Missing, valStr, Type.Missing);
                    oRng.Validation.IgnoreBlank = true;
                    oRng.Validation.InCellDropdown = true;
                    oRng.Validation.ErrorTitle = "Input Error";
                    oRng.Validation.ErrorMessage = "Please enter a valid value from dropdown";
                    oRng.Validation.ShowError = true;
                }

            }
        }
        #endregion

        #region ==Write Date Field Formula
        /// <summary>
        /// Works on the single worksheet passed in. It applies the same guards as Format but in a
        /// different order, and it does not unlock the sheet. Tuple layouts are skipped. For every
        /// other layout, cells of date-typed elements are switched to text format with their
        /// validation removed. Then start-date, end-date and combined-date placeholder cells get
        /// their formulas.
        /// </summary>
        public void WriteDateFormulaToAllSheets(Worksheet ws)
        {
            st = new Startup();

            if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper()))
                return;
            if (!SheetEditorBL.IsiFileSheet(ws.Name))
                return ;

            shtbl = new SheetEditorBL();
            SheetDetails shtDetails = shtbl.GetSheetDetails(ws.Name, true, true);
            if (!shtDetails.IsActive)
                return ;

            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
                return ;

            foreach (LayoutDetails lyt in shtDetails.Layouts)
            {
                Placeholder elePlaceholder = lyt.GetPrecedencePlaceholder("#PRIM#");

                if (lyt.isTupleLayout())
                {
                    continue;
                }

                // Vertical layouts hold the element name in the left primary column of each table
                // row; rows whose name cell is empty are skipped.
                if (lyt.IsPlaceholderVertical(elePlaceholder))
                {
                    //Determine the left primary column
                    string plCol = lyt.GetLeftPrimaryCol();

                    for (int j = lyt.TablePlaceholder.StartRow; j <= lyt.TablePlaceholder.EndRow; j++)
                    {
                        //Get the element name
                        object ocellValue = ws.get_Range(plCol + j, Type.Missing).Value2;

                        if (ocellValue == null)
                            continue;

                        string sEleName = ocellValue.ToString();
                        PrimaryElement oprmEle = new PrimaryElement();
                        // The raw cell text is parsed into the element's href before the type
                        // lookup.
                        oprmEle.SetElHrfLabRol(sEleName);

                        bool eleIsDateType = false;

                        TaxonomyLoader.XsdElement ele = null;
                        ele = txm.GetElementDetailByHref(oprmEle.ElHref);
                        if (ele != null)
                        {
                            if(ele.Type == "http://www.xbrl.org/2003/instance:dateItemType" || ele.Type == "http://www.xbrl.org/2003/instance:datetimeItemType")
                                eleIsDateType = true;
                        }
                        else 
                        {
                            // Elements not found in the taxonomy are checked in the new-element
                            // store, and only its DataType is compared.
                            NewElementRep newEleHrf = new NewElementRep();
                            NewElement newEle = newEleHrf.GetNewElementDetailsByHref(oprmEle.ElHref);
                            if (newEle.DataType == "http://www.xbrl.org/2003/instance:dateItemType" || newEle.DataType == "http://www.xbrl.org/2003/instance:datetimeItemType")
                                eleIsDateType = true;
                        }

                        if(eleIsDateType)
                        {
                            for (int col = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); col <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); col++)
                            {
                                // Any error from deleting validation is ignored, so the rest of
                                // the row is still switched to text format.
                                try
                                {
                                    ws.get_Range(ExtensionMethods.Chr(col) + j, Type.Missing).Validation.Delete();
                                }
                                catch { }

                                Range aRange = ws.get_Range(ExtensionMethods.Chr(col) + j, Type.Missing);
                                // The text format "@" is applied after the validation is removed,
                                // to every table cell of a date-typed row.
                                aRange.NumberFormat = "@";
                            }
                        }
                    }
                }
                else if (lyt.IsPlaceholderHorizontal(elePlaceholder))
                {
                    //Determine the top primary row
                    int plRow = lyt.GetTopPrimaryRow();

                    for (int col = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); col <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); col++)
                    {
                        //Get the element name
                        object ocellValue = ws.get_Range(ExtensionMethods.Chr(col) + plRow, Type.Missing).Value2;

                        if (ocellValue == null)
                            continue;

                        string sEleName = ocellValue.ToString();
                        PrimaryElement oprmEle = new PrimaryElement();
                        oprmEle.SetElHrfLabRol(sEleName);

                        bool eleIsDateType = false;

                        TaxonomyLoader.XsdElement ele = null;
                        ele = txm.GetElementDetailByHref(oprmEle.ElHref);
                        if (ele != null)
                        {
                            if (ele.Type == "http://www.xbrl.org/2003/instance:dateItemType" || ele.Type == "http://www.xbrl.org/2003/instance:datetimeItemType")
                                eleIsDateType = true;
                        }
                        else
                        {
                            NewElementRep newEleHrf = new NewElementRep();
                            NewElement newEle = newEleHrf.GetNewElementDetailsByHref(oprmEle.ElHref);
                            if (newEle.DataType == "http://www.xbrl.org/2003/instance:dateItemType" || newEle.DataType == "http://www.xbrl.org/2003/instance:datetimeItemType")
                                eleIsDateType = true;
                        }

                        if (eleIsDateType)
                        {
                            for (int j = lyt.TablePlaceholder.StartRow; j <= lyt.TablePlaceholder.EndRow; j++)
                            {
                                try
                                {
                                    ws.get_Range(ExtensionMethods.Chr(col) + j, Type.Missing).Validation.Delete();
                                }
                                catch { }

                                Range aRange = ws.get_Range(ExtensionMethods.Chr(col) + j, Type.Missing);
                                aRange.NumberFormat = "@";
                            }
                        }
                    }
                }

                // After the element cells, the layout's date placeholders are filled in. #STDT#
                // and #ENDT# labels become formulas, and #STDTENDTDATE# gets a combined
                // start-to-end formula.
                foreach (Placeholder place in lyt.Placeholders)
                {

                    if (place.PlaceholderId == "#STDT#")
                    {
                        if (lyt.IsPlaceholderHorizontal(place))
                        {
                            // A horizontal placeholder occupies one row, so the formula is written
                            // in that row for each table column.
                            for (int j = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); j <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); j++)
                            {
                                SetDateFormula(ws.get_Range(ExtensionMethods.Chr(j) + place.StartRow, Type.Missing), true);
                            }
                        }
                        else if (lyt.IsPlaceholderVertical(place))
                        {
                            // A vertical placeholder occupies one column, so the formula is
                            // written in that column for each table row.
                            for (int j = lyt.TablePlaceholder.StartRow; j <= lyt.TablePlaceholder.EndRow; j++)
                            {
                                SetDateFormula(ws.get_Range(place.StartCol + j, Type.Missing), true);
                            }
                        }
                    }

                    if (place.PlaceholderId == "#ENDT#")
                    {
                        if (lyt.IsPlaceholderHorizontal(place))
                        {
                            for (int j = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); j <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); j++)
                            {
                                SetDateFormula(ws.get_Range(ExtensionMethods.Chr(j) + place.StartRow, Type.Missing), false);
                            }
                        }
                        else if (lyt.IsPlaceholderVertical(place))
                        {
                            for (int j = lyt.TablePlaceholder.StartRow; j <= lyt.TablePlaceholder.EndRow; j++)
                            {
                                SetDateFormula(ws.get_Range(place.StartCol + j, Type.Missing), false);
                            }
                        }
                    }

                    if (place.PlaceholderId == "#STDTENDTDATE#")
                    {
                        SetCombineDateFormula(ref ws, place, lyt);
                    }
                }
            }
        }

        /// <summary>
        /// Only a cell reading exactly "Current Year" or "Previous Year" is replaced, with "="
        /// followed by the configured start or end date reference. With a configured reference of
        /// Cfg!B2, the cell becomes "=Cfg!B2".
        /// </summary>
        private void SetDateFormula(Range range, bool forStartDate)
        {

            if (forStartDate)
            {
                // Value2 of a formula cell returns its computed value, so after the first run the
                // label no longer matches and later runs only relock the cell.
                if (System.Convert.ToString(range.Value2) == "Current Year")
                    range.Value2 = "=" + CommonData._APPCONFIG.CurrentStartDate;
                else if (System.Convert.ToString(range.Value2) == "Previous Year")
                    range.Value2 = "=" + CommonData._APPCONFIG.PreviousStartDate;
            }
            else
            {
                if (System.Convert.ToString(range.Value2) == "Current Year")
                    range.Value2 = "=" + CommonData._APPCONFIG.CurrentEndDate;
                else if (System.Convert.ToString(range.Value2) == "Previous Year")
                    range.Value2 = "=" + CommonData._APPCONFIG.PreviousEndDate;
            }
            // The cell is locked whether or not it was replaced.
            range.Locked = true;
        }

        /// <summary>
        /// Writes a "start - end" text formula into each cell of the combined-date placeholder. It
        /// reads from the first #STDT# placeholder and assumes the end date sits in the next row
        /// (horizontal) or the next column (vertical). If the layout has no #STDT# placeholder,
        /// nothing is written.
        /// </summary>
        private void SetCombineDateFormula(ref Worksheet ws, Placeholder currPlc, LayoutDetails lyt)
        {
            Placeholder combineDatePlc = null;
            foreach (Placeholder plc in lyt.Placeholders)
            {
                if (plc.PlaceholderId == "#STDT#")
                {
                    combineDatePlc = plc;
                    break;
                }
            }

            Range aRange = null;
            string sFormula = "";

            if (combineDatePlc != null)
            {
                if (lyt.IsPlaceholderHorizontal(currPlc))
                {
                    for (int j = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); j <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); j++)
                    {
                        aRange = ws.get_Range(ExtensionMethods.Chr(j) + currPlc.StartRow, Type.Missing);

                        string stDateHref = ExtensionMethods.Chr(j) + combineDatePlc.StartRow;
                        string endDateHref = ExtensionMethods.Chr(j) + (combineDatePlc.StartRow + 1);
                        // The char '"' adds a literal quote, so for column C with #STDT# at row 5
                        // the formula is =C5&" - "&C6.
                        sFormula = "=" + ExtensionMethods.Chr(j) + combineDatePlc.StartRow + "&" + '"' + " - " + '"' + "&" + ExtensionMethods.Chr(j) + (combineDatePlc.StartRow + 1);

                        aRange.Value2 = sFormula;
                        aRange.Locked = true;
                    }
                }
                else if (lyt.IsPlaceholderVertical(currPlc))
                {
                    for (int j = lyt.TablePlaceholder.StartRow; j <= lyt.TablePlaceholder.EndRow; j++)
                    {
                        aRange = ws.get_Range(currPlc.StartCol + j, Type.Missing);

                        string stDateHref = currPlc.StartCol + j;
                        string endDateHref = ExtensionMethods.Chr(ExtensionMethods.Asc(currPlc.StartCol) + 1) + j; 

                        // In the vertical case, for row 9 with #STDT# in column D, the formula is
                        // =D9&" - "&E9, joining the start column and the column after it.
                        sFormula = "=" + combineDatePlc.StartCol + j + "&" + '"' + " - " + '"' + "&" + ExtensionMethods.Chr(ExtensionMethods.Asc(combineDatePlc.StartCol) + 1) + j;

                        aRange.Value2 = sFormula;
                        aRange.Locked = true;
                    }
                }
            }
        }
        #endregion

        #region ==Write Unit-Scale Field Formula
        /// <summary>
        /// Replaces every cell reading exactly "Unit - Scale" in a #UNITSCALE# placeholder with a
        /// formula joining the configured global unit and scale. It applies the same guards as
        /// Format, with the startup-sheet test last, and does not change sheet protection.
        /// </summary>
        public void WriteUnitScaleForSheets(Worksheet ws)
        {
            if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper()))
                return;
            if (!SheetEditorBL.IsiFileSheet(ws.Name))
                return ;

            shtbl = new SheetEditorBL();
            SheetDetails shtDetails = shtbl.GetSheetDetails(ws.Name, true, true);
            if (!shtDetails.IsActive)
                return ;

            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
                return ;

            foreach (LayoutDetails lyt in shtDetails.Layouts)
            {
                foreach (Placeholder pcHoldr in lyt.Placeholders)
                {
                    if (pcHoldr.PlaceholderId == "#UNITSCALE#")
                    {
                        string unitScaleFormula = "";

                        if (lyt.IsPlaceholderHorizontal(pcHoldr))
                        {
                            for (int j = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); j <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); j++)
                            {
                                //Get the element name
                                object ocellValue = ws.get_Range(ExtensionMethods.Chr(j) + pcHoldr.StartRow, Type.Missing).Value2;

                                // The exact text "Unit - Scale" must match. Once the formula is
                                // written the cell shows its result instead, so repeated runs do
                                // not rewrite it.
                                if (System.Convert.ToString(ocellValue) == "Unit - Scale")
                                {
                                    // The unit and scale references are joined with an apostrophe
                                    // between them. For references U1 and S1 the formula is
                                    // =U1&"'"&S1.
                                    unitScaleFormula = "=" + CommonData._APPCONFIG.ViewGlobalUnit + "&" + '"' + "'" + '"' + "&" + CommonData._APPCONFIG.ViewGlobalScale;
                                    ws.get_Range(ExtensionMethods.Chr(j) + pcHoldr.StartRow, Type.Missing).Value2 = unitScaleFormula;
                                }
                            }
                        }
                        else if (lyt.IsPlaceholderVertical(pcHoldr))
                        {
                            // In the vertical case the formula goes into the placeholder's
                            // StartCol for each table row.
                            for (int j = lyt.TablePlaceholder.StartRow; j <= lyt.TablePlaceholder.EndRow; j++)
                            {
                                //Get the element name
                                object ocellValue = ws.get_Range(pcHoldr.StartCol + j, Type.Missing).Value2;

                                if (System.Convert.ToString(ocellValue) == "Unit - Scale")
                                {
                                    unitScaleFormula = "=" + CommonData._APPCONFIG.ViewGlobalUnit + "&" + '"' + "'" + '"' + "&" + CommonData._APPCONFIG.ViewGlobalScale;
                                    ws.get_Range(pcHoldr.StartCol + j, Type.Missing).Value2 = unitScaleFormula;
                                }
                            }
                        }

                    }
                }
            }

        }

        #endregion

        #region ==InsertImages
        public void InsertImanges(Worksheet ws)
        {
            st = new Startup();
            st.UnlockAllSheets(ws.Name);

            sht = new SheetDetails(ws.Name);

            if (sht.SheetID == null || sht.SheetID == "")
                return;

            ws.Select(Type.Missing);
            // The logo is placed at I1's left edge, at top 0, 50 points wide and as tall as row 1.
            Range rng = ws.get_Range("I1", Type.Missing);
            int iLeft = (int)System.Convert.ToInt32(rng.Left);
            int iWidth = (int)System.Convert.ToInt32(rng.Width);
            int iHeight = (int)System.Convert.ToInt32(rng.Height);

            // Pictures are read from the Images folder under the settings path and embedded in the
            // workbook rather than linked to the file.
            ws.Shapes.AddPicture(CommonData.FolderSettingsPath + "\\Images\\Logo.jpg", Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, (float)iLeft, 0, 50, (float)iHeight);

            rng = ws.get_Range("j1", Type.Missing);
            iLeft = (int)System.Convert.ToInt32(rng.Left);
            iWidth = (int)System.Convert.ToInt32(rng.Width);
            iHeight = (int)System.Convert.ToInt32(rng.Height);
            // The home picture uses the same size rules as the logo, positioned at J1's left edge.
            Shape shpImg = ws.Shapes.AddPicture(CommonData.FolderSettingsPath + "\\Images\\Home.jpg", Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, (float)iLeft, 0, 50, (float)iHeight);
            shpImg.Select(Type.Missing);
            // The shape is given a fixed name so the hyperlink below can look it up by that name.
            shpImg.Name = "Shape1";
            // An empty address with a sub-address makes this an in-workbook link to cell B17 of
            // the Navigator sheet.
            ws.Hyperlinks.Add(ws.Shapes.Item("Shape1"), "", "Navigator!B17", "", "");

            // The sheets are relocked only after both pictures and the link are added.
            st.LockAllSheets(ws.Name);
        }
        #endregion

    }
}
